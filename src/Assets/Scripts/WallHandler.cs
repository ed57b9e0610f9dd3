using UnityEngine;

public class WallHandler : MonoBehaviour
{
    public int index;
    private float offset = 20f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.Instance.player)
        {
            // A wall returns to the pool once the player is more than 20 units past it on z.
            if (transform.position.z + offset < GameManager.Instance.player.transform.position.z)
            {
                DisablObj();
            }
        }
    }

    void DisablObj()
    {
		GameManager.Instance.queueWall.Enqueue(this.gameObject);
		gameObject.SetActive(false);
	}
}
