using System;
using Xunit;

namespace Infra.Tests
{
    [Serializable]
    public class TestItem
    {
        public string Name { get; set; }
        public int Qty { get; set; }
    }
}
