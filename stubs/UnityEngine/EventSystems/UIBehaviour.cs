// Stand-in for the Unity engine's UI package: UnityEngine.EventSystems.UIBehaviour (base of the UI components).
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        public virtual bool IsActive()
        {
            return enabled && gameObject.activeInHierarchy;
        }

        /// <summary>Called when the size of this object's RectTransform changes.</summary>
        protected virtual void OnRectTransformDimensionsChange()
        {
        }

        public bool IsDestroyed()
        {
            return this == null;
        }

        /// <summary>Stand-in only: the engine tells the UI components of an object whose rect changed size.</summary>
        internal static void NotifyDimensionsChanged(GameObject target)
        {
            foreach (UIBehaviour behaviour in target.GetComponents<UIBehaviour>())
            {
                if (behaviour != null && behaviour.IsActive())
                {
                    behaviour.OnRectTransformDimensionsChange();
                }
            }
        }
    }
}
