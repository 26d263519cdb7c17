/*
 * Declares a component, NavmeshController, that has no members of its own.
 */
using AssemblyCSharp;
using UnityEngine;

public class NavmeshController : MonoBehaviour
{

}
