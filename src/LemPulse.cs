/*
 * Pulses a Text and/or an Image on the same object by moving its alpha between min and max at
 * speed alpha units per second. Awake, StartPulse and StopPulse reset the alpha to max, and onOff
 * gates the per-frame animation. Both graphics share one direction flag.
 */
using UnityEngine;
using UnityEngine.UI;




namespace Dalvavex
{
    public class LemPulse : MonoBehaviour
    {
        public float speed;
        public float max = 1;
        public float min;

        public bool onOff = true;

        /// <summary>
        /// When false the alpha falls. It starts false, so the first pulse dims from max.
        /// </summary>
        private bool brightSide;

        private Text mText;
        private Image mImage;

        void Awake()
        {
            mText = GetComponent<Text>();
            mImage = GetComponent<Image>();
            if(mText != null)
            {
                mText.color = new Color(mText.color.r, mText.color.g, mText.color.b, max);
            }

            if(mImage != null)
            {
                mImage.color = new Color(mImage.color.r, mImage.color.g, mImage.color.b, max);
            }
        }

        // Update is called once per frame
        void Update()
        {
          if(onOff == true)
          {
              if(mText != null)
              {


                  if (brightSide == true)
                  {
                      // Clamp makes the alpha land exactly on max or min, so the equality tests
                      // below catch the turn. Example: with speed 2, min 0.2 and max 1, the alpha
                      // falls from 1 to 0.2 in 0.4 s, then rises back in 0.4 s.
                      mText.color = new Color(mText.color.r, mText.color.g, mText.color.b, Mathf.Clamp(mText.color.a + speed * Time.deltaTime, min, max));
                      if (mText.color.a == max)
                      {
                          brightSide = false;
                      }
                  }
                  else
                  {
                      mText.color = new Color(mText.color.r, mText.color.g, mText.color.b, Mathf.Clamp(mText.color.a - speed * Time.deltaTime, min, max));
                      if (mText.color.a == min)
                      {
                          brightSide = true;
                      }
                  }
              }
              // When both graphics exist, a turn made by the text block above already reverses the
              // direction the image uses in the same frame.
              if(mImage != null)
              {


                  if (brightSide == true)
                  {
                      mImage.color = new Color(mImage.color.r, mImage.color.g, mImage.color.b, Mathf.Clamp(mImage.color.a + speed * Time.deltaTime, min, max));
                      if (mImage.color.a == max)
                      {
                          brightSide = false;
                      }
                  }
                  else
                  {
                      mImage.color = new Color(mImage.color.r, mImage.color.g, mImage.color.b, Mathf.Clamp(mImage.color.a - speed * Time.deltaTime, min, max));
                      if (mImage.color.a == min)
                      {
                          brightSide = true;
                      }
                  }
              }
          }

        }

        public void StartPulse()
        {
            MaxColor();
            onOff = true;
        }
        public void StopPulse()
        {
            MaxColor();
            onOff = false;
        }

        /// <summary>
        /// Changes only the alpha and keeps the colour's RGB.
        /// </summary>
        private void MaxColor()
        {
            if (mText != null)
            {
                mText.color = new Color(mText.color.r, mText.color.g, mText.color.b, max);
            }

            if (mImage != null)
            {
                mImage.color = new Color(mImage.color.r, mImage.color.g, mImage.color.b, max);
            }
        }

    }
}
