/*
 * Declares an empty class with no fields or methods.
 */
using UnityEngine;

using Shared;

public class YMNetworkEntityBase 
{
}
