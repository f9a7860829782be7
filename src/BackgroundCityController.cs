/*
 * Empty Start and Update callbacks; the component has no state or effect.
 */
using UnityEngine;

public class BackgroundCityController : MonoBehaviour
{
    private void Start()
    {
        
    }

    private void Update()
    {
        
    }
}
