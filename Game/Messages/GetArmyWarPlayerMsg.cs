/*
 * Has no fields, so an instance carries no data beyond its type.
 */
using UnityEngine;

namespace Messages
{
    public class GetArmyWarPlayerMsg
    {
    }
}
