/*
 * A list row standing for the board range FromBoard to ToBoard that reports a tap to the board
 * list's SelectedGroup. OnDown records where and when the press began; a release within half a
 * second counts as a click unless one already ran for this press, and OnClick accepts it only if
 * the pointer moved less than MOVE_LENGTH on each axis, so scroll drags don't select.
 */
using UnityEngine;

public class BoardGroupItem : NorvitiaMonoBehaviour
{
    public const float MOVE_LENGTH = 10f;
    public tk2dSlicedSprite SpriteBackground;
    public tk2dTextMesh LabelDescription;
    public tk2dTextMesh LabelProgress;
    public tk2dUIItem uiItem;
    [HideInInspector]
    public int FromBoard = -1;
    private float downTime;
    private bool didClickThisFrame;
    private Vector3 downPosition = Vector3.zero;
    [HideInInspector]
    public int ToBoard = -1;

    private void OnEnable()
    {
        uiItem.OnDownUIItem += OnDown;
        uiItem.OnReleaseUIItem += OnRelease;
        uiItem.OnClickUIItem += OnClick;
    }

    private void OnDisable()
    {
        uiItem.OnDownUIItem -= OnDown;
        uiItem.OnReleaseUIItem -= OnRelease;
        uiItem.OnClickUIItem -= OnClick;
    }

    private void OnDown(tk2dUIItem theUIItem)
    {
        didClickThisFrame = false;
        downPosition = Globals.GetMousePosition();
        downTime = Time.time;
    }

    private void OnRelease(tk2dUIItem theUIItem)
    {
        if (!didClickThisFrame && Time.time - downTime < 0.5f)
        {
            OnClick(theUIItem);
        }
    }

    private void OnClick(tk2dUIItem theUIItem)
    {
        var distance = Globals.GetMousePosition() - downPosition;
        // Converts MOVE_LENGTH from camera units to screen pixels; a 1536-pixel camera showing 768
        // units gives factor 2, a 20-pixel limit.
        var factor = SceneMain.Instance.CameraGame.pixelHeight / SceneMain.Instance.tk2dCameraGame.ScreenExtents.height;
        if (Mathf.Abs(distance.x) < MOVE_LENGTH * factor && Mathf.Abs(distance.y) < MOVE_LENGTH * factor)
        {
            SceneMain.Instance.TheBoardList.SelectedGroup(this);
        }
        didClickThisFrame = true;
    }
}
