/*
 * Integer status codes for chefs; Change shares the value 3 with Unlock.
 */
using UnityEngine;


public class ChefStatus
{
    public const int None = 0;
    public const int Lock = 1;
    public const int Unlocking = 2;
    public const int Unlock = 3;
    public const int Change = Unlock;
}
