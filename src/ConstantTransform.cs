/*
 * Moves and spins this object every frame at fixed per-second rates scaled by deltaTime, each in
 * its chosen space.
 */
using UnityEngine;

public class ConstantTransform : MonoBehaviour
{
    public Vector3 translation;
    public Space translationSpace;
    public Vector3 rotation;
    public Space rotationSpace;

    void Update()
    {
        transform.Translate(translation * Time.deltaTime, translationSpace);
        transform.Rotate(rotation * Time.deltaTime, rotationSpace);
    }
}
