/*
 * Switches a root object on or off as this object's renderer enters or leaves camera view, and
 * only while magic is enabled; the visible flag decides which of the two switches may happen.
 */
using UnityEngine;

public class Appearing : MonoBehaviour
{
    public GameObject root;
    private bool visible = false;
    private bool magicEnabled = false;

    void Start()
    {
    }

    public void enableMagic() {
        magicEnabled = true;
    }    

    public void disableMagic() {
        magicEnabled = false;
    }

    public void show() {
        root.SetActive(true);
        visible = true;
    }

    void OnBecameVisible()
    {
        // The y > 0 test leaves out copies that PrefabsPool parks at y = -1000.
        if (transform.position.y > 0 && magicEnabled && visible) {
            root.SetActive(true);
        }
    }

    void OnBecameInvisible()
    {
        if (magicEnabled && !visible) {
            root.SetActive(false);
        }
    }

    public void appear() {
        visible = true;
    }
    
    public void disappear() {
        // About one call in twenty clears the flag, except on "Level 1", where the flag is always
        // cleared.
        if (Random.value > 0.95f || Global.level == "Level 1") {
            visible = false;
        }
    }

    public void initMagic() {
        AppearingArea parent = transform.parent.parent.GetComponent<AppearingArea>();
        visible = parent.visible;
        magicEnabled = parent.magicEnabled;
    }
}
