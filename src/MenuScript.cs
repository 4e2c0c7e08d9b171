/*
 * Menu scene behaviour. It stretches the splash image to the screen size and hides it three
 * seconds after Start. It loads MainScene when the JoyX button is pressed on either controller or
 * OnClickPlay is called.
 */
using UnityEngine;

public class MenuScript : MonoBehaviour {
    GameObject loadingScreenImage;
    float endSplashTime;

    // Use this for initialization
    void Start()
    {
        loadingScreenImage = GameObject.Find("SplashImage");
        Vector3 scaleChange = new Vector3(Screen.width, Screen.height, 0f);

        loadingScreenImage.transform.localScale = scaleChange;
        endSplashTime = Time.time + 3;
    }

    // Update is called once per frame
    void Update()
    {
        // Play input is checked even while the splash is still showing.
        if (endSplashTime < Time.time)
        {
            loadingScreenImage.SetActive(false);
        }

        if (Input.GetButtonDown("JoyX_1") || Input.GetButtonDown("JoyX_2"))
        {
            Application.LoadLevel("MainScene");
        }
    }

    public void OnClickPlay()
    {
        Application.LoadLevel("MainScene");
    }
}
