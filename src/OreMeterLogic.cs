using UnityEngine;

/// <summary>
/// A bar on the GUI, for ore and for heat: its fill is as wide as Value is of Max.
/// </summary>
public class OreMeterLogic : MonoBehaviour
{
    public float Value;
    public float Max;
    public Transform Fill;

    private void Update()
    {
        // Clamped so an overfull bar stops at its frame and a negative value shows empty.
        Vector3 scale = Fill.localScale;
        scale.x = Mathf.Clamp01(Value / Max);
        Fill.localScale = scale;
    }
}
