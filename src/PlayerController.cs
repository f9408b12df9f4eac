using System.Linq;
using UnityEngine;

/// <summary>
/// Handles input and level progression: Escape quits, Jump advances one level, and trigger volumes
/// start the wolf's stages. Each move to a new level sets Global.level, re-marks chunks around the
/// player, hides the previous level, and activates, enables and shows the next one.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public Wolf wolf;
    public InitialLevel ini;
    public Level1 l1;
    public Level2 l2;
    public Level3 l3;
    public GameObject ia;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
        if (Input.GetButtonDown("Jump"))
        {
            onTeleport();
        }
    }

    public void onTeleport()
    {
        Debug.Log("OnTeleport from:" + Global.level);
        // Levels advance from Initial Wolf Start Rustling to Level 1, Level 2 and Level 3; any
        // other value, such as Start or Level 3, does nothing.
        if (Global.level == "Initial Wolf Start Rustling")
        {
            onTeleport("Level 1");
        }
        else if (Global.level == "Level 1")
        {
            onTeleport("Level 2");
        }
        else if (Global.level == "Level 2")
        {
            onTeleport("Level 3");
        }
    }

    public void onTeleport(string level)
    {
        Debug.Log("OnTeleport to:" + level);
        if (level == "Level 1")
        {
            Destroy(ia);

            Debug.Log(level);

            Global.level = level;
            wolf.caught();
            wolf.startChasing();
            // All flags are cleared and only the window around the player is marked, so generators
            // build just the chunks near the player for the new level.
            Global.resetChunks();
            Global.checkChunks(transform.position);

            ini.disappear();
            l1.gameObject.SetActive(true);
            l1.enableMagic();
            l1.appear();
        }
        else if (level == "Level 2")
        {
            Debug.Log(level);

            Global.level = level;
            Global.resetChunks();
            Global.checkChunks(transform.position);

            l1.disappear();
            
            l2.gameObject.SetActive(true);
            l2.enableMagic();
            l2.appear();
        }
        else if (level == "Level 3")
        {
            Debug.Log(level);

            Global.level = level;
            Global.resetChunks();
            Global.checkChunks(transform.position);

            l2.disappear();

            l3.gameObject.SetActive(true);
            l3.enableMagic();
            l3.appear();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Initial Wolf Start Rustling")
        {
            // The trigger object is destroyed, so this stage fires once, and Global.level takes
            // the tag itself, which onTeleport then reads to move on to Level 1.
            Destroy(other.gameObject);
            Debug.Log(other.tag);
            Global.level = other.tag;
            l1.gameObject.SetActive(true);
            wolf.startRustling();
        }
        // This is checked separately from the first tag and leaves the level unchanged.
        if (other.tag == "Initial Almost")
        {
            Destroy(other.gameObject);
            Debug.Log(other.tag);
            wolf.startRipping();
        }
    }
}
