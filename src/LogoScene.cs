using UnityEngine;

public class LogoScene : MonoBehaviour
{
    
    // Start is called before the first frame update
    void Start()
    {
        // Resets the saved notice flag each time the logo scene starts.
        PlayerPrefs.SetInt("NoticeCall", 0);
    }

}
