/*
 * Relays Unity's 2D collision and trigger callbacks on a GameObject to six public delegate fields.
 * Each call passes the object itself along with the contact data, so other code can react without
 * writing its own MonoBehaviour. Get supplies the listener that handlers are attached to.
 */
using UnityEngine;

[AddComponentMenu("Norvalia/Collider2DListener")]
public class Collider2DEvent : MonoBehaviour
{
    public delegate void Collider2DDelegate(GameObject go, Collision2D other);
    public delegate void Trigger2DDelegate(GameObject go, Collider2D other);

    /// <summary>
    /// Unassigned fields stay null, and their callbacks then do nothing. Handlers are combined with
    /// += and receive this component's gameObject as the first argument.
    /// </summary>
    public Collider2DDelegate Event_ColliderEnter2D;
    public Collider2DDelegate Event_ColliderStay2D;
    public Collider2DDelegate Event_ColliderExit2D;
    public Trigger2DDelegate Event_TriggerEnter2D;
    public Trigger2DDelegate Event_TriggerStay2D;
    public Trigger2DDelegate Event_TriggerExit2D;

    void OnCollisionEnter2D(Collision2D other)
    {
        if (Event_ColliderEnter2D != null)
            Event_ColliderEnter2D(gameObject, other);
    }

    void OnCollisionStay2D(Collision2D other)
    {
        if (Event_ColliderStay2D != null)
            Event_ColliderStay2D(gameObject, other);
    }

    void OnCollisionExit2D(Collision2D other)
    {
        if (Event_ColliderExit2D != null)
            Event_ColliderExit2D(gameObject, other);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (Event_TriggerEnter2D != null)
            Event_TriggerEnter2D(gameObject, other);
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (Event_TriggerStay2D != null)
            Event_TriggerStay2D(gameObject, other);
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (Event_TriggerExit2D != null)
            Event_TriggerExit2D(gameObject, other);
    }

    /// <summary>
    /// Reuses an existing listener or adds a new one, so repeated calls on one object share a
    /// single component and its handlers.
    /// </summary>
    public static Collider2DEvent Get(GameObject go)
    {
        Collider2DEvent listener = go.GetComponent<Collider2DEvent>();
        if (listener == null) listener = go.AddComponent<Collider2DEvent>();
        return listener;
    }
}
