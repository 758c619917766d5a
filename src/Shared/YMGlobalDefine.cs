using UnityEngine;

namespace Shared
{
    public static class YMGlobalDefine
    {
        /// <summary>
        /// Where an object is parked while it is not in use, far outside any map.
        /// </summary>
        public static readonly Vector3 INVALED_POS = new Vector3(-100000f, -100000f, 0f);
    }
}
