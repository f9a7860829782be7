/*
 * Builds plain pooled objects by reflection; passing true also allows a non-public parameterless
 * constructor.
 */
using System;
using UnityEngine;

namespace ObjectPool
{
	public class DefaultActivator : IActivator
	{
		public string CreationWarning
		{
			get { return "A Pool was out of available objects. A new object has been created."; }
		}

		public IPoolable CreateInstance(Type type)
		{
			return (IPoolable) Activator.CreateInstance(type, true);
		}
	}
}
