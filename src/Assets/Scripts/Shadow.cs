using UnityEngine;

public class Shadow : MonoBehaviour
{
    public Transform target;
    private Transform mTrans;
    public Vector3 offset = new Vector3(0, -0.02f, -0.08f);
    // Use this for initialization
    void Start()
    {
        mTrans = transform;
        // The offset is applied from the first Update, not here.
        mTrans.position = target.position;
    }
    // Update is called once per frame
    void Update()
    {
        mTrans.position = target.position + offset;
    }
}
