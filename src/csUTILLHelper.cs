using UnityEngine;

public class csUTILLHelper {
    

    /// <summary>
    /// Walks every descendant that has children; _color is never applied.
    /// </summary>
    public static void ChangeColorLabelOutLineInChild(Transform _parent, Color _color)
    {
        for(int i = 0; i < _parent.childCount; i++)
        {
            Transform lSub = _parent.GetChild(i);
            if(lSub.childCount > 0)
            {
                ChangeColorLabelOutLineInChild(lSub, _color);
            }
        }
    }

    public static Vector2 WorldToCanvasPosition(RectTransform canvas, Camera camera, Vector3 position)
    {
        //Vector position (percentage from 0 to 1) considering camera size.
        //For example (0,0) is lower left, middle is (0.5,0.5)
        Vector2 temp = camera.WorldToViewportPoint(position);

        //Calculate position considering our percentage, using our canvas size
        //So if canvas size is (1100,500), and percentage is (0.5,0.5), current value will be (550,250)
        temp.x *= canvas.sizeDelta.x;
        temp.y *= canvas.sizeDelta.y;

        //The result is ready, but, this result is correct if canvas recttransform pivot is 0,0 - left lower corner.
        //But in reality its middle (0.5,0.5) by default, so we remove the amount considering cache pivot.
        temp.x -= canvas.sizeDelta.x * canvas.pivot.x;
        temp.y -= canvas.sizeDelta.y * canvas.pivot.y;

        return temp;
    }

    

    /// <summary>
    /// Converts a screen-space point with the given camera; the canvas argument is unused.
    /// </summary>
    public static Vector3 CanasToWorldPosition(RectTransform canvas, Camera _camera, Vector3 _pos)

    {
        Vector3 lView = _camera.ScreenToWorldPoint(_pos);

        return lView;
    }

    public static Color _color_01 = new Color(0.27058825f, 0.5176471f, 0.023529412f);
    public static Color _color_02 = new Color(0.5019608f, 0.27450982f, 0.07058824f);
    public static Color _color_03 = new Color(0.36862746f, 0.36862746f, 0.36862746f);
}
