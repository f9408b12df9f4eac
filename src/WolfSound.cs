/*
 * Each frame, moves this sound object toward its wolf: 5 units beyond about 3.16 units of
 * distance, 0.8 units between 1 and 3.16, and no movement within 1.
 */
using UnityEngine;

public class WolfSound : MonoBehaviour
{
    public Wolf wolf;

    private void Start()
    {

    }

    private void Update()
    {
        if ((wolf.transform.position - transform.position).sqrMagnitude > 10)
        {
            transform.Translate((wolf.transform.position - transform.position).normalized * 5f);
        }
        else if ((wolf.transform.position - transform.position).sqrMagnitude > 1)
        {
            transform.Translate((wolf.transform.position - transform.position).normalized * 0.8f);
        }
    }
}
