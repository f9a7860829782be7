/*
 * Empty MonoBehaviour base type from which intro panels such as IntroPanelEvacuateCity derive.
 */
using UnityEngine;

public class IntroPanel : MonoBehaviour {

}
