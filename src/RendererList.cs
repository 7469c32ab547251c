using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Renderers shown and hidden together, such as the bike parts that the first-person view hides
/// (PartyBus.SetFirstState) or a seated passenger's body.
/// </summary>
public class RendererList : MonoBehaviour {
    public List<Renderer> renderers = new List<Renderer>();

    public void ToggleRenderer(bool flag) {
        for (int i = 0; i < renderers.Count; i++) {
            renderers[i].enabled = flag;
        }
    }
}
