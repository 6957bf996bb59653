using System;
using UnityEngine;

public class HotspotSpawnArea : MonoBehaviour {
    [SerializeField]
	private Location m_location;
    private UIWidget m_widget;
	
	public Location Location {
		get {return m_location;}
	}

    void Awake() {
    }

    public Vector2 GetRandomSpawnPosition(System.Random random) {
        if (m_widget == null) {
            m_widget = gameObject.GetComponent<UIWidget>();
        }
        // Size is the full width and height, so the random range spans the whole widget; e.g. 200 wide
        // gives x from local x-100 to x+99.
        Bounds bounds = m_widget.CalculateBounds();
        float width = bounds.size.x;
        float height = bounds.size.y;

        // random.Next has an exclusive upper bound, and a width under 1 always gives 0.
        float x = m_widget.transform.localPosition.x - width / 2f + random.Next(0, (int)width);
        float y = m_widget.transform.localPosition.y - height / 2f + random.Next(0, (int)height);

        return new Vector2(x, y);
    }
}
