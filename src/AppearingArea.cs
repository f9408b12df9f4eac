/*
 * Places a pooled hut somewhere around the player once the player has turned far enough after
 * ready() is called, and passes magic and visibility changes down to every Appearing component
 * beneath this object. Update compares Global.playerRotation with the angle that ready() saved;
 * once the difference passes 130 degrees it calls appear(), which places the hut and marks the
 * children visible. The hut is parented here so that later broadcasts reach it.
 */
using UnityEngine;

public class AppearingArea : MonoBehaviour
{
    public GameObject hut;
    public PrefabsPool pool;

    private bool needAppearAfterRotation = false;
    public bool visible = false;
    public bool magicEnabled = false;

    private float savedPlayerRotation = -90;

    void Start()
    {
    }

    void Update()
    {
        // Adding 1080 keeps the operand of % non-negative, since C# % keeps the sign. For example,
        // saved -90 and current 60 give 1230 % 360 = 150, folded to the shorter arc; 150 > 130, so
        // the hut appears.
        float angleDifference = ((Global.playerRotation - savedPlayerRotation) + 360 * 3) % 360;
        float abs = angleDifference < 180 ? angleDifference : 360 - angleDifference;
        if (needAppearAfterRotation && abs > 130) {
            appear();
            needAppearAfterRotation = false;
        }
    }

    public void ready() {
        // While the area is armed, later calls keep the first saved angle.
        if (!needAppearAfterRotation) {
            needAppearAfterRotation = true;
            savedPlayerRotation = Global.playerRotation;
        }
    }

    public void enableMagic() {
        magicEnabled = true;

        Appearing[] appearingComponent = GetComponentsInChildren<Appearing>();

        foreach (Appearing ac in appearingComponent) {
            ac.enableMagic();
        }
    }

    public void disableMagic() {
        magicEnabled = false;

        Appearing[] appearingComponent = GetComponentsInChildren<Appearing>();

        foreach (Appearing ac in appearingComponent) {
            ac.disableMagic();
        }
    }


    public void show() {
        visible = true;

        Appearing[] appearingComponent = GetComponentsInChildren<Appearing>();

        foreach (Appearing ac in appearingComponent) {
            ac.show();
        }
    }

    public void appear() {
        placeHut();
        visible = true;

        Appearing[] appearingComponent = GetComponentsInChildren<Appearing>();

        foreach (Appearing ac in appearingComponent) {
            ac.appear();
        }
    }

    protected void placeHut() {
        // The X and Z offsets are ints from -700 to 699. Any candidate with squared distance under
        // 1000, closer than about 31.6 units, is drawn again.
        Vector3 insecurePosition = Global.playerPosition + new Vector3(Random.Range(-700, 700), 0, Random.Range(-700, 700));
        while ((Global.playerPosition - insecurePosition).sqrMagnitude < 1000f) {
            insecurePosition = Global.playerPosition + new Vector3(Random.Range(-700, 700), 0, Random.Range(-700, 700));
        }

        insecurePosition.y = Terrain.activeTerrain.SampleHeight(insecurePosition);
        GameObject obj = pool.Place(hut, insecurePosition);
        obj.transform.parent = this.transform;
        Appearing[] appearing = obj.GetComponentsInChildren<Appearing>();
        if (appearing.Length > 0)
            appearing[0].initMagic();

        Global.hutPosition = insecurePosition;
        Debug.Log("HUT!!!!" + Global.hutPosition);
    }
    
    public void disappear() {
        visible = false;

        Appearing[] appearingComponent = GetComponentsInChildren<Appearing>();

        foreach (Appearing ac in appearingComponent) {
            ac.disappear();
        }
    }
}
