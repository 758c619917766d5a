/*
 * Pairs a bank item info with an integer order value and holds no logic.
 */
using UnityEngine;

using Comparison_BankItemSort = System.Comparison<YMBankItemSort>;

public class YMBankItemSort
{
    public YMBankItemInfo BankItemInfo;
    public int Order;
}
