/*
 * Pairs a bag item object with an integer order value and holds no logic.
 */
using UnityEngine;

public class YMBagItemSort
{
    public YMBagItemObject BagItemObject;
    public int Order;
}
