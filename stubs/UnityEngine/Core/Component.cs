// Stand-in for UnityEngine.Component: the part of a GameObject; component look-ups and messages go to its GameObject.
namespace UnityEngine
{
    /// <summary>
    /// Only these look-ups are here; Unity's Component also offers GetComponents, TryGetComponent
    /// and SendMessage.
    /// </summary>
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }

        public Transform transform { get { return m_GameObject.m_Transform; } }

        internal override string NameGet() { return m_GameObject != null ? m_GameObject.name : base.NameGet(); }

        internal override void NameSet(string value)
        {
            if (m_GameObject != null)
                m_GameObject.name = value;
            else
                base.NameSet(value);
        }

        public bool CompareTag(string tag) { return m_GameObject.CompareTag(tag); }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }

        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(false); }
    }
}
