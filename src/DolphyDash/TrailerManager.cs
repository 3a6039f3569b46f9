/*
 * Adds no members; any behaviour comes from its Manager base.
 */
using UnityEngine;
using Zalvevex;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
    public class TrailerManager : Manager<TrailerManager>
    {
    }
}
