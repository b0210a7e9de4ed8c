/*
 * Turns a color name from the interface into a block id for the player to place, or opens the Shop
 * scene when that color has not been bought. A color counts as bought when its PlayerPrefs key
 * exists. Start reads the stored "bcount" into count, marks the first run, and records the
 * starting positions. ChangeToFlap switches to the FlapLoad scene.
 */
using UnityEngine;
 using UnityEngine.UI;

public class Build : MonoBehaviour
{
	public Transform player;
	public float lastposition;
    public Transform blockparents;
    public int pickaxe;
    public bool facingleft = false;
    public int blockto = 1;
    public Animator anim;
    private bool isWalking;
	public Vector3 target;
	public Transform mycamera;
	public int count;
	private int[] valuesx = new int[10000];
	private int[] valuesy = new int[10000];
	private int[] valuesskin = new int[10000];
    public GameObject findit;
    public int timeplayed;
    public int timehit;
	// Use this for initialization
	void Start () {
		// count is read before the first-run keys are written, so on a first run it gets
		// PlayerPrefs' default of 0.
		count = PlayerPrefs.GetInt("bcount");

		// The "Ran Before" key marks that this setup has already happened, so "bcount" is reset to
		// 0 only on the very first run.
		if (!PlayerPrefs.HasKey("Ran Before"))
		{
			PlayerPrefs.SetInt("bcount", 0);
			PlayerPrefs.SetInt("Ran Before", 1);
		}
		target = transform.position;
		lastposition = player.position.x;
	}
    public void ChangeToFlap() {
        Application.LoadLevel("FlapLoad");
    }
	public void createBlock(int x, int y, int texture, int count)
	{
	}
    public void block(string str)
    {
        Debug.Log(str);
        // In this first pass, an owned color sets blockto: Red 7, Green 8, Blue 4, LightBlue 5,
        // Purple 6.
        if (str == "Red")
        {
            if (PlayerPrefs.HasKey("Red"))
            {
                ChangeBlock(7);
            }
           
        }
        if (str == "Green")
        {
            if (PlayerPrefs.HasKey("Green"))
            {
                ChangeBlock(8);
            }

        }
        if (str == "Blue")
        {
            if (PlayerPrefs.HasKey("Blue"))
            {
                ChangeBlock(4);
            }

        }
        if (str == "LightBlue")
        {
            // LightBlue is checked against the key "LB", not against its own name.
            if (PlayerPrefs.HasKey("LB"))
            {
                ChangeBlock(5);
            }

        }
        if (str == "Purple")
        {
            if (PlayerPrefs.HasKey("Purple"))
            {
                ChangeBlock(6);
            }

        }
        // In this second pass, a color whose key is missing opens the Shop. An unknown string is
        // only logged and changes nothing.
        if (str == "Red")
        {
            if (!PlayerPrefs.HasKey("Red"))
            {
                Application.LoadLevel("Shop");
            }

        }
        if (str == "Green")
        {
            if (!PlayerPrefs.HasKey("Green"))
            {
                Application.LoadLevel("Shop");
            }

        }
        if (str == "Blue")
        {
            if (!PlayerPrefs.HasKey("Blue"))
            {
                Application.LoadLevel("Shop");
            }

        }
        if (str == "LightBlue")
        {
            if (!PlayerPrefs.HasKey("LB"))
            {
                Application.LoadLevel("Shop");
            }

        }
        if (str == "Purple")
        {
            if (!PlayerPrefs.HasKey("Purple"))
            {
                Application.LoadLevel("Shop");
            }

        }
        
        
    }
	public void ChangeBlock(int blockToChangeTo) {
		// Any int is stored as is; there is no range check here.
		blockto = blockToChangeTo;
	}
	// Update is called once per frame
	void Update () {
	}
}
