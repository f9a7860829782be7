using UnityEngine;

/// <summary>
/// Loads prefabs from Resources at run time instead of keeping them referenced in the scene.
/// </summary>
public class ResourceAssetLoader
{
    /// <summary>
    /// Put on an object that loads assets as its children: each asset is looked up in Resources
    /// under the loader's folder and instantiated under the given parent.
    /// </summary>
    public class Loader : MonoBehaviour
    {
        #region Members

        [SerializeField]
        private string m_AssetFolder = string.Empty;

        #endregion

        #region Public Methods

        public GameObject LoadAndAssignAssetAsChildren(string assetName, Transform parent, bool worldPositionStays)
        {
            GameObject asset = Resources.Load<GameObject>(m_AssetFolder + assetName);
            if (asset == null)
            {
                Debug.LogError("ResourceAssetLoader: no asset at " + m_AssetFolder + assetName);
                return null;
            }

            GameObject instance = Instantiate(asset);
            instance.name = asset.name;
            instance.transform.SetParent(parent, worldPositionStays);
            return instance;
        }

        /// <summary>
        /// Loads the asset under the parent, then puts it back at the parent's origin, rotation and
        /// scale as asked.
        /// </summary>
        public GameObject LoadAndAssignAssetAsChildren(string assetName, Transform parent, bool resetPosition, bool resetRotation, bool resetScale)
        {
            GameObject instance = LoadAndAssignAssetAsChildren(assetName, parent, false);
            if (instance != null)
            {
                if (resetPosition)
                {
                    instance.transform.ResetLocalPosition();
                }
                if (resetRotation)
                {
                    instance.transform.ResetLocalRotation();
                }
                if (resetScale)
                {
                    instance.transform.ResetLocalScale();
                }
            }
            return instance;
        }

        #endregion
    }
}
