/*
 * Shows a timed sequence of instruction objects, then lets the mouse pitch the camera and yaw
 * PlayerBody. From then on, each frame it publishes the yaw to Global, reacts when the camera
 * reaches the hut, and keeps the windows object just in front of the camera, facing it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FirstPersonCamera : MonoBehaviour
{
    public GameObject windows;
    public GameObject i1;
    public GameObject i2;
    public GameObject i3;
    public GameObject i4;
    public GameObject i5;
    public GameObject i6;
    public GameObject i7;

    private bool loading = true;

    public float MouseSensitivity = 100;
    public Transform PlayerBody;
    public Transform InFrontOfCamera;

    private float xrotation = 0;

    private void Start()
    {
        StartCoroutine(instructionsCoroutine());
        Cursor.lockState = CursorLockMode.Locked;
    }

    /// <summary>
    /// i1 stays up for 10 seconds and i2 to i5 for 7 seconds each, so mouse look stays off for 38
    /// seconds.
    /// </summary>
    protected IEnumerator instructionsCoroutine()
    {
        i1.SetActive(true);
        yield return new WaitForSeconds(10);

        i1.SetActive(false);
        i2.SetActive(true);
        yield return new WaitForSeconds(7);

        i2.SetActive(false);
        i3.SetActive(true);
        yield return new WaitForSeconds(7);

        i3.SetActive(false);
        i4.SetActive(true);
        yield return new WaitForSeconds(7);

        i4.SetActive(false);
        i5.SetActive(true);
        yield return new WaitForSeconds(7);

        i5.SetActive(false);
        i7.SetActive(false);
        loading = false;
    }
    private void Update()
    {
        if (loading)
        {
            return;
        }
        float x = Input.GetAxis("Mouse X") * MouseSensitivity * Time.deltaTime;
        float y = Input.GetAxis("Mouse Y") * MouseSensitivity * Time.deltaTime;

        xrotation -= y;
        // Pitch stays within 90 degrees up or down, so the view cannot flip over.
        xrotation = Mathf.Clamp(xrotation, -90f, 90f);

        transform.localRotation = Quaternion.Euler(xrotation, 0f, 0f);
        PlayerBody.Rotate(Vector3.up * x);

        Global.playerRotation = transform.eulerAngles.y;
        // A squared distance under 10 means within about 3.16 units of the hut; the camera is then
        // moved to (10000, 0, 0).
        if ((Global.hutPosition - transform.position).sqrMagnitude < 10)
        {
            i6.SetActive(true);
            transform.position = new Vector3(10000, 0, 0);
        }

        // Beyond about 31.6 units (squared 1000), the windows sit 0.6 units toward the hut;
        // closer, they sit at the camera.
        if((Global.hutPosition - transform.position).sqrMagnitude > 1000)
        {
            windows.transform.position = transform.position + (Global.hutPosition - transform.position).normalized * 0.6f;
        } else
        {
            windows.transform.position = transform.position;
        }
        windows.transform.LookAt(transform.position);
    }

}
