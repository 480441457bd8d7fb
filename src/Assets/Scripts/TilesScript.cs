/*
 * Controls one tile. A press scores it once, and the game can be started from a tile with a
 * positive NRforfirsttile. Every frame it checks whether an unpressed tile has fallen too far
 * below the camera, which ends the game, and removes the tile once it is far enough behind.
 */
using UnityEngine;
using UnityEngine.UI;

public class TilesScript : MonoBehaviour
{
    public GameObject taskaskurmire;
    private bool ArBuvoJauSpaustas;
    private bool WasMissed, WasScored;
    public int NRforfirsttile;

    void Start()
    {

    }

    /// <summary>
    /// WasScored keeps repeated calls from adding to the score more than once. Any tile with a
    /// positive NRforfirsttile sets GameHasStarted.
    /// </summary>
    public void disablebutton()
    {
        if (WasScored == false)
        {
            if (NRforfirsttile > 0)
            {
                Everythingcontrol.GameHasStarted = true;
            }
            Everythingcontrol.ScoreInt += 1;
            WasScored = true;
        }
        GetComponent<Button>().interactable = false;
        ArBuvoJauSpaustas = true;
    }

    void Update()
    {
        if (Everythingcontrol.GameHasStarted)
        {
            GetComponent<Image>().raycastTarget = true;

        }
        else if (NRforfirsttile == 0)
        {
            GetComponent<Image>().raycastTarget = false;
        }

        if (ArBuvoJauSpaustas == false)
        {
            // An unpressed tile whose marker falls more than 5 units below the camera kills the
            // player. WasMissed stops the trigger from firing again.
            if (taskaskurmire.transform.position.y < Camera.main.transform.position.y - 5 && WasMissed == false)
            {
                Everythingcontrol.isHeDead = true;
                GetComponent<Animator>().SetTrigger("Pressed");
                WasMissed = true;
            }

        }
        // Tiles are destroyed 10 units below the camera, whether they were pressed or not.
        if (taskaskurmire.transform.position.y < Camera.main.transform.position.y - 10)
        {
            Destroy(gameObject);
        }
    }
}
