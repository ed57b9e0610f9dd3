/*
 * Handles the snake head's collisions. Walls set the left and right flags from relative x. Hitting
 * a box that still has value costs one body segment: the next segment becomes the new head and
 * this head is destroyed, or the game ends when no segments remain. Picking up an item pools it,
 * grows the body and adds score and coins.
 */
using UnityEngine;

public class PlayerHandler : MonoBehaviour
{
	public bool isWallLeft;
	public bool isWallRight;
	public GameObject behind;

	private bool isMove;
	private bool isStopRotate;

	/// <summary>
	/// Fixed reward added to score, coin and CurrentCoin on each pickup, and shown on the head's
	/// label.
	/// </summary>
	private int count = 4;


	// Update is called once per frame
	void Update()
	{
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.GetComponent<WallHandler>())
		{
			// A wall exactly level in x sets neither flag.
			if (other.transform.position.x < this.transform.position.x)
			{
				isWallLeft = true;
			}
			if (other.transform.position.x > this.transform.position.x)
			{
				isWallRight = true;
			}

		}
		if (other.gameObject.GetComponent<BoxHandler>() && other.gameObject.GetComponent<BoxHandler>().value > 0)
		{
			SoundManager.Instance.PlaySound(SoundType.Hit);
			//Hit effect
			GameManager.Instance.boxHit = other.gameObject;

			GameManager.Instance.canFollow = false;

			// countBody counts the segments behind the head.
			if (GameManager.Instance.countBody > 0)
			{
				if (behind != null)
				{
					// Promotes the following segment. It gets this component, inherits its own
					// follower and shows children 0 and 1. It also gets a non-rotating,
					// gravity-free body and a solid collider before its SnackBody is removed, so
					// it stops following.
					GameManager.Instance.player = behind;
					GameManager.Instance.player.name = "Player";
					GameManager.Instance.player.gameObject.AddComponent<PlayerHandler>();
					GameManager.Instance.player.GetComponent<PlayerHandler>().behind = GameManager.Instance.player.GetComponent<SnackBody>().behind ;
					GameManager.Instance.player.transform.GetChild(0).gameObject.SetActive( true);
					GameManager.Instance.player.transform.GetChild(1).gameObject.SetActive(true);

					if (!behind.GetComponent<Rigidbody>())
					{
						behind.AddComponent<Rigidbody>();
                        behind.GetComponent<Rigidbody>().freezeRotation = true;
                        behind.GetComponent<Rigidbody>().useGravity = false;
                    }
					GameManager.Instance.player.gameObject.GetComponent<SphereCollider>().isTrigger = false;
					Destroy(GameManager.Instance.player.GetComponent<SnackBody>());
				}
				// The box loses one health for each segment spent.
				other.gameObject.GetComponent<BoxHandler> ().SubHealth ();
				GameManager.Instance.countBody--;
			}
			else
			{
				GameManager.Instance.IsOver = true;
			}

			GameObject particle = Instantiate(GameManager.Instance.particle);
			particle.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
			particle.transform.localPosition = this.transform.position;

			// The new head is pushed 0.3 units along the old head's x travel, moving it clear of
			// the box.
			if (this.GetComponent<Rigidbody>().velocity.x > 0)
			{
				GameManager.Instance.player.transform.Translate(Vector3.right*0.3f);
			}
			if (this.GetComponent<Rigidbody>().velocity.x < 0)
			{
				GameManager.Instance.player.transform.Translate(Vector3.left * 0.3f);
			}

			// Destroying this object comes last, after every use of its position and velocity.
			Destroy(this.gameObject);
		}
		else if (other.gameObject.GetComponent<ItemHandler>())
		{
			//Item effect
			GameObject obj = Instantiate(GameManager.Instance.coinEffect);
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = this.transform.position;
			SoundManager.Instance.PlaySound(SoundType.Coin);

			// The item is pooled in queueItem rather than destroyed.
			GameManager.Instance.queueItem.Enqueue(other.gameObject);
			other.gameObject.SetActive(false);

			// An item of value 3 adds three segments and raises countBody by 3, while score gains
			// only count, which is 4.
			GameManager.Instance.CreateBody(other.gameObject.GetComponent<ItemHandler>().value);
			GameManager.Instance.countBody += other.gameObject.GetComponent<ItemHandler>().value;

			GameManager.Instance.score += count;
            GameManager.Instance.coin += count;
            GameManager.Instance.CurrentCoin += count;

			GameManager.Instance.AddCoin(other.gameObject.GetComponent<ItemHandler>().value);

			this.transform.GetChild(0).GetComponent<TextMesh>().text = count.ToString();

		}
	}

	void OnTriggerStay(Collider other)
	{
	}

	/// <summary>
	/// Same wall-side test as on trigger, applied to solid contact held across frames.
	/// </summary>
	void OnCollisionStay(Collision collisionInfo)
	{
		if (collisionInfo.gameObject.GetComponent<WallHandler>())
		{
			if (collisionInfo.transform.position.x < this.transform.position.x)
			{
				isWallLeft = true;
			}
			if (collisionInfo.transform.position.x > this.transform.position.x)
			{
				isWallRight = true;
			}

		}
    }

}
