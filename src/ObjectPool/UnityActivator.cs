/*
 * Clones the template, takes its component of the requested type, and parents it at local zero
 * under the pool container. The warning text names both the container and the template.
 */
using UnityEngine;

namespace ObjectPool
{
	public class UnityActivator : IActivator
	{
		private GameObject m_Template;
		private Transform m_PoolContainer;

		public UnityActivator(GameObject template, Transform poolContainer)
		{
			m_Template = template;
			m_PoolContainer = poolContainer;
		}

		public string CreationWarning
		{
			get { return m_PoolContainer.name + " was out of available " + m_Template.name + " objects. A new object has been created for the pool."; }
		}

		public IPoolable CreateInstance(System.Type type)
		{
			Component component = GameObject.Instantiate(m_Template).GetComponent(type);
			component.transform.SetParent(m_PoolContainer);
			component.transform.localPosition = Vector3.zero;
			return (IPoolable) component;
		}
	}
}
