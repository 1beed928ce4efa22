/*
 * Closes a panel started by BeginJalnoroPanel. The first Dispose or EndJalnoroPanel call closes
 * the open body (unless only the start tag was written), writes a clearer div followed by one
 * closing div, then outputs client validation through the view context; later calls write nothing.
 */
using System;

namespace Infra.UI
{
    public partial class JalnoroPanel : IDisposable
    {
    }
}
