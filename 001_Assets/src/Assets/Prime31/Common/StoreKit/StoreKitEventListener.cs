/*
 * An empty MonoBehaviour with no members, so attaching it to a GameObject adds no behaviour of its
 * own.
 */
using UnityEngine;
using Prime31;



public class StoreKitEventListener : MonoBehaviour
{

}
