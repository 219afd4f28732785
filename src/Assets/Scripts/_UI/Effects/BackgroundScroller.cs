/*
 * Scrolls the shared material's main texture sideways and puts back the saved offset on disable,
 * because sharedMaterial changes affect every renderer using it.
 */
using UnityEngine;

public class BackgroundScroller : MonoBehaviour
{
    private Renderer _renderer;
    private Vector2 _savedOffset;

    public float ScrollSpeed;

    void Start()
    {
        _renderer = GetComponent<Renderer>();
        _savedOffset = _renderer.sharedMaterial.GetTextureOffset("_MainTex");
    }

    void Update()
    {
        // Repeat wraps into 0..1, e.g. speed 0.1 at 12 s gives 0.2.
        float x = Mathf.Repeat(Time.time * ScrollSpeed, 1f);
        Vector2 offset = new Vector2(x, _savedOffset.y);
        _renderer.sharedMaterial.SetTextureOffset("_MainTex", offset);
    }

    void OnDisable()
    {
        _renderer.sharedMaterial.SetTextureOffset("_MainTex", _savedOffset);
    }
}
