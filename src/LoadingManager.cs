/*
 * Shows a loading screen, waits two seconds, then loads build index sceneNum in the background
 * while filling a bar. Once loading is ready, a click or tap switches to the new scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour
{    
    // Singleton Instance
    public static LoadingManager current;

    public static bool isMoveAble = false;

    /// <summary>
    /// Static, so other code can set the target build index before this scene loads.
    /// </summary>
    public static int sceneNum = 2;
    public Image loadingBar_inside;
    public Animator loading_anim;
    public Text tap_text;
    public string tap_string;
    AsyncOperation async_operation;

    void Awake()
    {
        current = this;
        // Reset so that Update cannot touch this instance's still-null async_operation before the
        // new load begins.
        isMoveAble = false;        
        // The int overload excludes the maximum, so the animator gets a state from 0 to 4.
        float randomNumber = Random.Range(0, 5);        
        loading_anim.SetFloat("state", randomNumber);
        LanguageManager.Apply_LoadingScene();        
        StartCoroutine(LoadScene_onProgress());
    }
    
    IEnumerator LoadScene_onProgress()
    {
        yield return new WaitForSeconds(2f);

        async_operation = SceneManager.LoadSceneAsync(sceneNum, LoadSceneMode.Single);

        // With activation held, Unity stops progress at 0.9, so the loop treats 0.9 as finished.
        async_operation.allowSceneActivation = false;

        while(!async_operation.isDone)
        {
            loadingBar_inside.fillAmount = async_operation.progress;
            
            if(async_operation.progress >= 0.9f)
            {
                loadingBar_inside.fillAmount = 1f;
                isMoveAble = true;
                tap_text.text = tap_string;
                tap_text.gameObject.SetActive(true);                
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }                
    }
    
    void Update()
    {
        if(isMoveAble)
        {
            if(Input.GetMouseButtonDown(0))
                async_operation.allowSceneActivation = true;
        }
    }    
}
