/*
 * Per-row availability flags for one column, set in the inspector.
 */
using UnityEngine;

public class ColumnStructure : MonoBehaviour
{
    public int[] itemAvailability;
}
