using UnityEngine;

public class IndicatorArrow : MonoBehaviour
{
    public Transform target;

    private void Update()
    {
        Vector3 pos = target.transform.position;
        pos.z = 0f;
        transform.LookAt(transform.position + transform.forward, pos - transform.position);
    }
}
