/*
 * Rotates a target transform while a drag is active, using how far this object has moved from the
 * stick position captured when the drag began. In the intro scene only yaw changes, and elsewhere
 * both pitch and yaw follow the drag. DragStart must run before FixedUpdate applies any rotation,
 * and DragEnd stops it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
public class HeadRotation : MonoBehaviour {

    public Transform _dragStick;
    public Transform _target;

    bool _onDrag;

    Vector3 _dragStartPos;
    Vector3 _dragingPos;
    Vector3 _targetStartRot;

    bool _sceneIsLobby;

    private void Start()
    {
        var scene = SceneManager.GetActiveScene();
        var currentSceneName = scene.name;

        // Only a scene named exactly "0_Intro" counts as the lobby.
        if (currentSceneName == "0_Intro")
        {
            _sceneIsLobby = true;
        }        
    }

    public void DragStart()
    {
        // Captures both reference values together, because every later frame adds its offset to
        // these snapshots rather than to the current rotation.
        _dragStartPos = _dragStick.position;
        _targetStartRot = _target.eulerAngles;
        _onDrag = true;
    }

    public void DragEnd()
    {
        _onDrag = false;
    }

    void FixedUpdate()
    {
        if (_onDrag)
        {
            // One world unit of movement maps to one degree. For example, an x offset of 10 sets
            // yaw to the starting yaw minus 10, and in non-lobby scenes a y offset of 4 also tilts
            // pitch by minus 4.
            _dragingPos = transform.position - _dragStartPos;
            if (_sceneIsLobby)
            {
                _target.eulerAngles = _targetStartRot + new Vector3(0, -_dragingPos.x, 0);
            }
            else
            {
                _target.eulerAngles = _targetStartRot + new Vector3(-_dragingPos.y, -_dragingPos.x , 0 );
            }
        }
    }

}
