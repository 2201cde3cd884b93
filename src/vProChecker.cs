/*
 * Supplies the IChecker that VProPlugin exposes; each of its three checks ignores its argument and
 * returns false.
 */
using Intel.Unite.Windows.Core.Context;
using Intel.Unite.Windows.Core.VproAndPlatformCheck;

using System.Collections.Generic;

namespace Intel.Unite.vProCheck
{
    internal class vProChecker : IChecker
    {
        #region Variables
        private readonly CoreRuntimeContext _coreRuntimeContext;
        #endregion

        #region Constructor
        /// <summary>
        /// Receives the same runtime context instance that the owning VProPlugin holds.
        /// </summary>
        internal vProChecker(CoreRuntimeContext coreRuntimeContext)
        {
            _coreRuntimeContext = coreRuntimeContext;
        }
        #endregion

        /// <summary>
        /// Returns false for any input, null included.
        /// </summary>
        public bool CheckCorporation(string corp)
        {
            return false;
        }

        public bool CheckProduct(List<string> products)
        {
            return false;
        }

        public bool AdditionalCheck(List<string> items)
        {
            return false;
        }
    }
}
