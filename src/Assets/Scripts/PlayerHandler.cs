using UnityEngine;

public class PlayerHandler : MonoBehaviour
{
	public bool isWallLeft;
	public bool isWallRight;
	public GameObject behind;

	private bool isMove;
	private bool isStopRotate;

	private int count = 4;


	// Update is called once per frame
	void Update()
	{
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.GetComponent<WallHandler>())
		{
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
			SingletonMono<SoundManager>.Instance.PlaySound(SoundType.Hit);
			//Hit effect
			SingletonMono<GameManager>.Instance.boxHit = other.gameObject;

			SingletonMono<GameManager>.Instance.canFollow = false;

			if (SingletonMono<GameManager>.Instance.countBody > 0)
			{
				if (behind != null)
				{
					SingletonMono<GameManager>.Instance.player = behind;
					SingletonMono<GameManager>.Instance.player.name = "Player";
					SingletonMono<GameManager>.Instance.player.gameObject.AddComponent<PlayerHandler>();
					SingletonMono<GameManager>.Instance.player.GetComponent<PlayerHandler>().behind = SingletonMono<GameManager>.Instance.player.GetComponent<SnackBody>().behind ;
					SingletonMono<GameManager>.Instance.player.transform.GetChild(0).gameObject.SetActive( true);
					SingletonMono<GameManager>.Instance.player.transform.GetChild(1).gameObject.SetActive(true);

					if (!behind.GetComponent<Rigidbody>())
					{
						behind.AddComponent<Rigidbody>();
                        behind.GetComponent<Rigidbody>().freezeRotation = true;
                        behind.GetComponent<Rigidbody>().useGravity = false;
                    }
					SingletonMono<GameManager>.Instance.player.gameObject.GetComponent<SphereCollider>().isTrigger = false;
					Destroy(SingletonMono<GameManager>.Instance.player.GetComponent<SnackBody>());
				}
				other.gameObject.GetComponent<BoxHandler> ().SubHealth ();
				SingletonMono<GameManager>.Instance.countBody--;
			}
			else
			{
				SingletonMono<GameManager>.Instance.IsOver = true;
			}

			GameObject obj1 = Instantiate(SingletonMono<GameManager>.Instance.particle);
			obj1.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
			obj1.transform.localPosition = this.transform.position;

			if (this.GetComponent<Rigidbody>().velocity.x > 0)
			{
				SingletonMono<GameManager>.Instance.player.transform.Translate(Vector3.right*0.3f);
			}
			if (this.GetComponent<Rigidbody>().velocity.x < 0)
			{
				SingletonMono<GameManager>.Instance.player.transform.Translate(Vector3.left * 0.3f);
			}

			Destroy(this.gameObject);
		}
		else if (other.gameObject.GetComponent<ItemHandler>())
		{
			//Item effect
			GameObject obj = Instantiate(SingletonMono<GameManager>.Instance.coinEffect);
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = this.transform.position;
			SingletonMono<SoundManager>.Instance.PlaySound(SoundType.Coin);

			SingletonMono<GameManager>.Instance.queueItem.Enqueue(other.gameObject);
			other.gameObject.SetActive(false);

			SingletonMono<GameManager>.Instance.CreateBody(other.gameObject.GetComponent<ItemHandler>().value);
			SingletonMono<GameManager>.Instance.countBody += other.gameObject.GetComponent<ItemHandler>().value;

			SingletonMono<GameManager>.Instance.score += count;
            SingletonMono<GameManager>.Instance.coin += count;
            SingletonMono<GameManager>.Instance.CurrentCoin += count;

			SingletonMono<GameManager>.Instance.AddCoin(other.gameObject.GetComponent<ItemHandler>().value);

			this.transform.GetChild(0).GetComponent<TextMesh>().text = count.ToString();

		}
	}

	void OnTriggerStay(Collider other)
	{
	}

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
