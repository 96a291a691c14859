/*
 * Shows a credits panel made of the first ScrollRect and the first Image found among this object's
 * children, and scrolls it on a timer. Both are hidden in Awake and shown by StartCredits.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace Dalvavex { 
    public class CreditsController : MonoBehaviour
    {

        ScrollRect creditsScrollRect;
        Image creditsImage;
        public float scrolingSpeed;

        static CreditsController instance;

        void Awake()
        {
            instance = this;

            creditsScrollRect = GetComponentInChildren<ScrollRect>();
            creditsImage = GetComponentInChildren<Image>();
            creditsScrollRect.gameObject.SetActive(false);
            creditsImage.gameObject.SetActive(false);
        }

        /// <summary>
        /// Starts at 1, the top of the scroll range. Each 0.01 s tick adds scrolingSpeed * 0.01, so
        /// the sign of scrolingSpeed sets the direction. The loop ends once QuitCredits deactivates
        /// the scroll rect.
        /// </summary>
        IEnumerator ScrollThis(){
            creditsScrollRect.verticalNormalizedPosition = 1;
            while(creditsScrollRect.gameObject.activeSelf){
                
                creditsScrollRect.verticalNormalizedPosition += scrolingSpeed * 0.01f;
                yield return new WaitForSeconds(0.01f);
            }
        }


        #region ButtonCommands
        //Credits
        public void StartCredits()
        {
            creditsScrollRect.gameObject.SetActive(true);
            creditsImage.gameObject.SetActive(true);
            if (creditsScrollRect != null){
                StartCoroutine(ScrollThis());    
            }

        }

        public void QuitCredits()
        {
            creditsScrollRect.gameObject.SetActive(false);
            creditsImage.gameObject.SetActive(false);
        }
        #endregion


    }
}
