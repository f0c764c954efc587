using UnityEngine;

public class EnemyIndicator : MonoBehaviour
{

    public GameObject arrow; //The arrow that points at the enemy
    private Transform uiArrowParent; //The arrows parents 
    private GameObject newArrow; //Our new clone of the arrow
    

    void Start()
    {
        //Set the UI stuff
        uiArrowParent = Player.Instance.GetComponentInChildren<RectTransform>().transform;
        newArrow = (GameObject)Instantiate(arrow, Vector3.zero, Quaternion.Euler(0,0,90));
        newArrow.GetComponent<IndicatorArrow>().target = transform;
        newArrow.transform.SetParent(uiArrowParent.transform, false);
        //Instantly set the newArrow off
        newArrow.SetActive(false);
    }

    void OnDisable()
    {
        if(newArrow != null)
            newArrow.SetActive(false);
    }

    void OnEnable()
    {
        if(newArrow != null)
            newArrow.SetActive(true);
    }

    void OnBecameInvisible()
    {
        if(newArrow != null)
            newArrow.SetActive(true);
    }

    void OnBecameVisible()
    {
        if(newArrow != null)
            newArrow.SetActive(false);
    }
}
