/*
 * Scene loading for buttons, each playing the click sound from the SettingsManager on this same
 * object; LoadLevel waits 0.3 seconds through Invoke before loading.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SwitchSceneCS : MonoBehaviour
{
    SettingsManager settingMngr;
    string levelName;
    // Use this for initialization
    void Start()
    {
        settingMngr = GetComponent<SettingsManager>();
    }

    public void LoadCurrentScene()
    {
        settingMngr.BtnClickSnd();

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void LoadLevel(string str)
    {
        settingMngr.BtnClickSnd();
        levelName = str;
        Invoke("LoadScene", 0.3f);
    }

    void LoadScene()
    {
        SceneManager.LoadScene(levelName);
    }
}
