using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameMenuController : MonoBehaviour
{

    public GameObject screenFaderCanvas;
    public GameObject screenFader;
    private Animator anim;

    private WaitForSeconds shortWait = new WaitForSeconds(.5f);

    void Awake()
    {
        anim = screenFader.GetComponent<Animator>();
    }

    private void Start()
    {
        StartCoroutine(StartGame());
    }



    IEnumerator StartGame()
    {
        screenFaderCanvas.SetActive(true);
        anim.Play("screen_fadeIn");
        yield return shortWait;
        screenFaderCanvas.SetActive(false);
    }
}
