/*
 * A typed pool that picks its factory by T. Plain types are built by reflection, while
 * MonoBehaviour types are cloned from a template GameObject and parked under a container
 * Transform. Aquire detaches a component's GameObject from the container, and Recycle parents it
 * back at local position zero. Both constructors create the requested count up front.
 */
using System;
using UnityEngine;

namespace ObjectPool
{
	public class Pool<T> : AbstractPool where T : IPoolable
	{
		private Transform m_PoolContainer;

		public Pool() : this(0)
		{
		}

		public Pool(int initialSize) : base(initialSize)
		{
			if(typeof(MonoBehaviour).IsAssignableFrom(typeof(T)))
			{
				throw new ArgumentException(string.Format(
					"Type {0} cannot derive from MonoBehaviour without providing a template. Use Pool(int initialSize, UnityEngine.GameObject template)",
					typeof(T)));
			}

			initialSize = initialSize < 0 ? 0 : initialSize;

			for(int i = 0; i < initialSize; i++)
			{
				CreateInstance();
			}
		}

		public Pool(int initialSize, GameObject template, Transform poolContainer = null) : base(initialSize)
		{
			if(!typeof(MonoBehaviour).IsAssignableFrom(typeof(T)))
			{
				throw new ArgumentException(string.Format(
					"Type {0} does not derive from MonoBehaviour. In order to Pool GameObjects T should be a MonoBehaviour derivative.", typeof(T)));
			}

			if(template == null)
			{
				throw new ArgumentNullException("Template is null.");
			}

			// SystemType is typeof(T), so the template must carry a component of T.
			if(template.GetComponent(SystemType) == null)
			{
				throw new ArgumentException(string.Format("Template {0} does not have a Component of type {1}.", template.name, typeof(T).FullName));
			}

			initialSize = initialSize < 0 ? 0 : initialSize;

			m_PoolContainer = poolContainer != null ? poolContainer : CreatePoolContainer(template.name);
			// The activator must be replaced before the loop below; otherwise the first instances
			// would be built by reflection instead of cloned.
			m_Activator = new UnityActivator(template, m_PoolContainer);

			for(int i = 0; i < initialSize; i++)
			{
				CreateInstance();
			}
		}

		protected override System.Type SystemType
		{
			get { return typeof(T); }
		}

		public T Aquire()
		{
			T obj = (T) AquirePoolObject();

			if (obj is Component) 
			{
				(obj as Component).gameObject.transform.SetParent(null);
			}
			
			return obj;
		}

		public override void Recycle(IPoolable obj)
		{
			base.Recycle(obj);
			
			if(obj is Component) 
			{
				(obj as Component).gameObject.transform.SetParent(m_PoolContainer);
				(obj as Component).gameObject.transform.localPosition = Vector3.zero;
			}
		}

		private Transform CreatePoolContainer(string templateName)
		{
			Transform poolContainer = new GameObject(templateName + "_PoolContainer").transform;
			// Each pooled instance sits at local zero under this container, so parked objects end
			// up at world x = -9999.
			poolContainer.position = new Vector3(-9999, 0, 0);
			return poolContainer;
		}
	}
}
