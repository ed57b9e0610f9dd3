/*
 * A pickup worth a random 1–4 shows its value on two text labels and rerolls it each time it is
 * re-enabled. Once it lies more than 20 units behind the player, it queues itself in
 * GameManager.queueItem and deactivates, so SpawnItem can reuse it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ItemHandler : MonoBehaviour {

    public int value;
    float offset = 20;
    public int index;

    void OnEnable()
    {
        value = UnityEngine.Random.Range(1, 5);
        transform.GetChild(0).GetComponent<TextMesh>().text = value.ToString();
        transform.GetChild(1).GetComponent<TextMesh>().text = value.ToString();
    }

	void Start () 
    {
	
	}

    void Update()
    {
        if (GameManager.Instance.player)
        {
            if (transform.position.z + offset < GameManager.Instance.player.transform.position.z)
            {
                DisablObj();
            }
        }
    }

    void DisablObj()
    {
        GameManager.Instance.queueItem.Enqueue(gameObject);
        gameObject.SetActive(false);
    }
}
