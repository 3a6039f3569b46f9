/*
 * Declares a manager type with no members beyond its Manager base.
 */
using Zalvevex.Common;
using UnityEngine;

namespace Zalvevex
{
    public class RateUsManager : Manager<RateUsManager>
    {
    }
}
