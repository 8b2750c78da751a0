/*
 * Per-mission map data read by MapTool: tile and event grids, materials, grid size and the dialog
 * number range that MissionIntro shows.
 */
using UnityEngine;

public class MapInfo : MonoBehaviour
{
    public TextAsset _eventDataText;
    public TextAsset _tileDataText;
    public Material _groundMaterial;
    public Material _wallMaterial;
    public int _mapSize;
    public int _dialogNumStart;
    public int _dialogNumEnd;
}
