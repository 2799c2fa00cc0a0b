/*
 * Stacks the stripes downward in local z from StartZ, each DeltaZ deep; it runs from the
 * component's context menu.
 */
using UnityEngine;

public class PositionStripes : MonoBehaviour
{
    public GameObject[] Stripes;
    public float StartZ = 5f;
    public double DeltaZ = 0.315f;

    [ContextMenu("UpdateStripes")]
    private void UpdateStripes()
    {
        // The first centre sits half a step below StartZ, e.g. 5 - 0.1575 = 4.8425.
        double zpos = StartZ - DeltaZ/2.0;
        for(int i = 0; i != Stripes.Length; ++i)
        {
            Vector3 spos = Vector3.zero;
            spos.x = 0f;
            spos.z = (float)zpos;

            Stripes[i].transform.localPosition = spos;
            Stripes[i].transform.localScale = new Vector3(10f, -(float)DeltaZ, 1f);
            zpos -= DeltaZ;
        }
    }
}
