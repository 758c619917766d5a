/*
 * Integer codes for record kinds, counting up from 0x01.
 */
using UnityEngine;

namespace YMSave
{
    public enum YMSaveType : int
    {
        /// <summary>
        /// Inserting a member here shifts every later value.
        /// </summary>
        YMST_HADER = 0x01, YMST_MAP_INFO, YMST_MAP_OBJECT, YMST_MAP_DATA, YMST_MAP_COUNTER,
        YMST_SPAWN_OBJECT,
    };

}
