/*
 * One body segment. Each physics step it eases toward targetObj and faces it, and while the game
 * runs it spins its third child.
 */
using UnityEngine;

public class SnackBody : MonoBehaviour
{
    public int myOrder;
    [HideInInspector] 
    Transform head;
    public int index;
    public GameObject targetObj;
    public GameObject behind;
    Vector3 movementVelocity;
    [Range(0, 1)] public float overTime = 0.5f;

    // Start is called before the first frame update
    void Start()
    {
    }

    private void FixedUpdate()
    {
        if (targetObj.gameObject != null)
        {
            // movementVelocity carries SmoothDamp's state between steps, and overTime is roughly
            // the time it takes to reach the target.
            transform.position = Vector3.SmoothDamp(transform.position, targetObj.transform.position, ref movementVelocity, overTime);
            transform.LookAt(targetObj.transform.position);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!GameManager.Instance.IsStart)
            return;
        // Spins at 500 degrees per second about the x axis.
        transform.GetChild(2).Rotate(Vector3.right * Time.deltaTime * 500);
    }
}
