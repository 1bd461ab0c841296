/*
 * A tile that renders no sprite and only places its prefab. Each spawned object is shifted half a
 * unit up and half a unit right from where the tilemap put it.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class TileWithPrefab : Tile
{
    public override bool StartUp(Vector3Int position, ITilemap tilemap, GameObject go)
    {
        go.transform.position += Vector3.up * 0.5f;
        go.transform.position += Vector3.right * 0.5f;
        return true;
    }

    public override void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData)
    {
        tileData.sprite = null; // No rendering for unbound tile.
        // The prefab is attached only when one is assigned, so without one the tile places
        // nothing.
        if (gameObject)
        {
            tileData.gameObject = gameObject;
        }
    }
}
