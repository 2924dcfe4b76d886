/*
 * Start-menu buttons: PveBT shows the saved difficulty grade and, after a 0.5 s wait in Update,
 * loads the Level scene; ClearBT resets the grade, QuitBT exits and Thanks fills the credits text.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class StartManager : MonoBehaviour
{
    private Text infoTX;
    private bool isRun;
    private float runTime;
    private Text thanksTX;

    void Awake()
    {
        infoTX = transform.Find("InfoTX").GetComponent<Text>();
        thanksTX = transform.Find("ThanksTX").GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isRun)
        {
            runTime += Time.deltaTime;
            if (runTime >= 0.5f)
            {
                // isRun is cleared first so the scene load is requested only once.
                isRun = false;
                runTime = 0.0f;
                SceneManager.LoadScene("Level");
            }
        }    
    }

    public void PveBT()
    {
        // Makes sure the Grade key exists with 0, so a first run shows grade 0.
        if (!PlayerPrefs.HasKey("Grade"))
        {
            PlayerPrefs.SetInt("Grade", 0);
        }
        infoTX.text = "当前难度等级" + PlayerPrefs.GetInt("Grade").ToString();
        isRun = true;
    }
    /// <summary>
    /// 清除记录
    /// </summary>
    public void ClearBT()
    {
        PlayerPrefs.SetInt("Grade", 0);
        infoTX.text = "当前难度等级" + 0.ToString();
    }
    /// <summary>
    /// 退出
    /// </summary>
    public void QuitBT()
    {
        Application.Quit();
    }
    public void Thanks()
    {
        thanksTX.text= "鸣谢名单\n张三";
    }
}
