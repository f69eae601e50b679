using UnityEngine;

/// <summary>
/// A rock the drill cannot cut, being no Tile; only the laser clears it.
/// </summary>
public class LavaRockLogic : MonoBehaviour
{
    public void Explode()
    {
        Destroy(gameObject);
    }
}
