/*
 * Declares a class holding one private boolean flag, initialised to false.
 */
using UnityEngine;

public class YMUIChatCommand
{
    private bool _IsUnbeatable = false;
}
