// Stand-in for the maker's Starnet.Lib.DataTransfer.h<,> (Starnet library): a pair of values sent to
// the browser as JSON, e.g. by Infra.UI.AjaxHandleErrorAttribute as new h<bool, string>(false, text),
// which serializes to {"a":false,"b":"text"}.
namespace Starnet.Lib.DataTransfer
{
    public class h<TA, TB>
    {
        public h(TA a, TB b)
        {
            this.a = a;
            this.b = b;
        }

        public TA a { get; set; }

        public TB b { get; set; }
    }
}
