/*
 * A numbered box: each enabling draws a value of 1 to 4 and writes it to the first two child
 * texts; SubHealth lowers it, and at zero, or once over 20 units behind the player, the box
 * returns to GameManager.queueBox and goes inactive.
 */
using UnityEngine;

public class BoxHandler : MonoBehaviour
{
    public int value;
    public int index;
    private float offset = 20f;

    void OnEnable()
    {
        value = UnityEngine.Random.Range(1, 5);
        ShowValue();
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

    public void SubHealth()
    {
        value--;
        ShowValue();
        if (value <= 0)
        {
            DisablObj();
        }
    }

    void ShowValue()
    {
        transform.GetChild(0).GetComponent<TextMesh>().text = value.ToString();
        transform.GetChild(1).GetComponent<TextMesh>().text = value.ToString();
    }

    void DisablObj()
    {
        GameManager.Instance.queueBox.Enqueue(gameObject);
        gameObject.SetActive(false);
    }
}
