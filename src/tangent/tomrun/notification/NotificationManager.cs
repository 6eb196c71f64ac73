/*
 * A MonoBehaviour with no fields, properties or methods.
 */
using UnityEngine;
namespace tangent.tomrun.notification
{
	public class NotificationManager : MonoBehaviour
	{
	}
}
