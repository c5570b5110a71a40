/*
 * MonoBehaviour with no members, so attaching it adds no behaviour.
 */
using UnityEngine;
using Prime31;

public class MSStoreKitEventListener :MonoBehaviour
{
}
