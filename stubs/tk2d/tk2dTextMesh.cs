// Stand-in for 2D Toolkit's tk2dTextMesh: keeps text, colour and scale; there is no font, so each
// character is 0.5 x 1 units at scale 1 and the text is centred on its transform. Setting text or
// scale commits at once (the real one commits pending changes at the end of the frame).
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class tk2dTextMesh : MonoBehaviour
{
    [SerializeField] string mText = string.Empty;
    [SerializeField] Color mColor = Color.white;
    [SerializeField] Vector3 mScale = Vector3.one;

    public string text { get { return mText; } set { mText = value ?? string.Empty; Commit(); } }
    public Color color { get { return mColor; } set { mColor = value; } }
    public Vector3 scale { set { mScale = value; Commit(); } }

    /// <summary>
    /// Sets the Renderer's world bounds to the current text.
    /// </summary>
    public void Commit()
    {
        Bounds bounds = GetEstimatedMeshBoundsForString(mText);
        GetComponent<Renderer>().bounds = new Bounds(transform.position, Vector3.Scale(bounds.size, transform.lossyScale));
    }

    public Bounds GetEstimatedMeshBoundsForString(string str)
    {
        if (string.IsNullOrEmpty(str)) return new Bounds(Vector3.zero, Vector3.zero);
        string[] lines = str.Split('\n');
        int longest = 0;
        foreach (string line in lines) longest = Mathf.Max(longest, line.Length);
        return new Bounds(Vector3.zero, new Vector3(longest * 0.5f * mScale.x, lines.Length * mScale.y, 0));
    }
}
