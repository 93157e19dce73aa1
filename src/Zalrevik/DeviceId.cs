/*
 * Declares an empty public class with no fields or methods.
 */
using UnityEngine;

namespace Zalrevik
{
    public class DeviceId
    {
    }
}
