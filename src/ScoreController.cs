/*
 * Displays the score as text. Awake records this instance in a static field and finds the Text
 * under the ScoreText% child, and the static Update writes a score into that Text.
 */
using UnityEngine;
using UnityEngine.UI;



namespace Dalvavex
{
	public class ScoreController : MonoBehaviour
	{
    public static ScoreController instance;

    private GameObject scoreTextObject;

    private Text text;




    void Awake()
    {
        scoreTextObject = transform.Find("ScoreText%").gameObject;
        text = scoreTextObject.GetComponentInChildren<Text>();
        instance = this;
    }

    /// <summary>
    /// Throws if no ScoreController has run Awake. Otherwise it writes the score in decimal, so
    /// 1500 shows as "1500", or logs a warning instead when no Text was found.
    /// </summary>
    public static void Update(int score)
    {
        if (instance.scoreTextObject != null)
        {
            if (instance.text != null)
            {
                instance.text.text = score.ToString();
            }
            else
            {
                Debug.LogWarning("scoreTextObject text == null");
            }
        }
        else
        {
            Debug.LogError("scoreTextObject == null");
        }

    }


}
}
