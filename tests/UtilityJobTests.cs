/*
 * Tests check the helper extensions that write JS and protobuf files, copy same-named properties
 * between entities and DTOs, move DTO predicates onto entities, and filter and order collections.
 * The constructor creates a temporary directory and registers a session type in the container from
 * TestSupport.NewContainer, and Dispose deletes the directory. xUnit builds a new instance for
 * each test, so each test writes into a directory of its own. ValidItemBL gives the protobuf
 * writer the same three Items() rows the list overload gets.
 */
using System;
using System.IO;
using System.Linq;
using Infra.Helper.Common;
using Infra.Helper.Error;
using Infra.Helper.Session;
using Microsoft.Practices.Unity;
using ProtoBuf;
using Xunit;

namespace Infra.Tests
{
    /// <summary>
    /// The protobuf members are numbered 1 and 2, and the files written in WritesJsAndProtoBufFiles
    /// are read back through them.
    /// </summary>
    [ProtoContract]
    public class ValidItem
    {
        [ProtoMember(1)]
        public string Name { get; set; }

        [ProtoMember(2)]
        public int Qty { get; set; }
    }

    /// <summary>
    /// This type shares only Name and Qty with ValidItem, so the copy tests show which properties
    /// carry over between the two types.
    /// </summary>
    public class ValidItemEntity
    {
        public string Name { get; set; }
        public int Qty { get; set; }
        public long Qty2 { get; set; }
        public DateTime Stamp { get; set; }
    }

    public class ValidItemBL
    {
        /// <summary>
        /// Returns the three Items() rows, so bl.bin must read back exactly like list.bin.
        /// </summary>
        public QueryResult<ValidItem> ReadAllFromDB()
        {
            var result = new QueryResult<ValidItem>();
            result.QueryData.AddRange(UtilityJobTests.Items());
            return result;
        }
    }

    public class UtilityJobTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so each instance gets a unique
        /// directory name.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "valid-" + Guid.NewGuid().ToString("N"));

        public UtilityJobTests()
        {
            Directory.CreateDirectory(dir);
            // Registers SingleToneSession as IApplicationSession in the container returned by
            // TestSupport.NewContainer.
            TestSupport.NewContainer().RegisterType<IApplicationSession, SingleToneSession>();
        }

        public void Dispose()
        {
            // The recursive delete also removes every file the test wrote.
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Builds a new collection on each call, so no test sees changes made by another; the order
        /// pen, ink, cap is what the expected strings rely on.
        /// </summary>
        public static EntityCollection<ValidItem> Items()
        {
            return new EntityCollection<ValidItem> { new ValidItem { Name = "pen", Qty = 3 }, new ValidItem { Name = "ink", Qty = 1 }, new ValidItem { Name = "cap", Qty = 5 } };
        }

        [Fact]
        public void WritesJsAndProtoBufFiles()
        {
            "var A = 1;".CreateJSFile(Path.Combine(dir, "a.js"));
            Items().AsQueryable().CreateJSFile(Path.Combine(dir, "items.js"));
            // The projection "new (Name)" keeps only Name, which gives the NAMES array checked
            // below.
            Items().CreateJSFile("new (Name)", Path.Combine(dir, "names.js"));
            Assert.Equal("var A = 1;", File.ReadAllText(Path.Combine(dir, "a.js")));
            // The variable name comes from the file name in upper case: items.js gives ITEMS and
            // names.js gives NAMES.
            Assert.Equal("var ITEMS = " + Items().ToJSON() + ";", File.ReadAllText(Path.Combine(dir, "items.js")));
            Assert.Equal("var NAMES = [{\"Name\":\"pen\"},{\"Name\":\"ink\"},{\"Name\":\"cap\"}];", File.ReadAllText(Path.Combine(dir, "names.js")));
            // The JSON follows declaration order, Name then Qty.
            Assert.Equal("{\"Name\":\"pen\",\"Qty\":3}", Items()[0].ToJSON());

            Utility.CreateProtoBufFileFrmList(Path.Combine(dir, "list.bin"), Items());
            Utility.CreateProtoBufFileFrmBL<ValidItemBL>(Path.Combine(dir, "bl.bin"));
            foreach (string file in new[] { "list.bin", "bl.bin" })
            {
                using (FileStream stream = File.OpenRead(Path.Combine(dir, file)))
                {
                    // Both files must deserialize as EntityCollection<ValidItem> with their order
                    // kept, which yields "pen3 ink1 cap5".
                    Assert.Equal("pen3 ink1 cap5", string.Join(" ", Serializer.Deserialize<EntityCollection<ValidItem>>(stream).Select(i => i.Name + i.Qty)));
                }
            }
        }

        [Fact]
        public void CopiesAndInjectsSameNamedProperties()
        {
            // Qty2 has no counterpart on ValidItem, and Stamp is left at its default.
            var entity = new ValidItemEntity { Name = "pen", Qty = 3, Qty2 = 7 };
            ValidItem copied = entity.CopyFrmEntityToDTO<ValidItem>();
            ValidItem injected = Utility.InjectFrom<ValidItem>(entity);
            Assert.Equal(new object[] { "pen", 3, "pen", 3 }, new object[] { copied.Name, copied.Qty, injected.Name, injected.Qty });
            // Take(2) keeps pen and ink, and each becomes a ValidItemEntity carrying the same
            // Name.
            Assert.Equal(new[] { "pen", "ink" }, Utility.InjectFromColls<ValidItemEntity>(Items().Take(2)).Select(e => e.Name));
        }

        [Fact]
        public void ConvertExprMapsDtoConditionsOntoTheEntity()
        {
            var entities = Items().Select(i => Utility.InjectFrom<ValidItemEntity>(i)).ToList();
            // Converts a DTO predicate to one over ValidItemEntity, compiles it, runs it over the
            // entities and joins the matching names with commas.
            Func<System.Linq.Expressions.Expression<Func<ValidItem, bool>>, string> run =
                e => string.Join(",", entities.Where(Utility.ConvertExpr<ValidItemEntity, ValidItem>(e).Compile()).Select(x => x.Name));

            Assert.Equal("ink", run(d => d.Name == "ink"));
            // The method calls on a constant here and on the member below must survive the
            // conversion: "CAP".ToLower() matches cap, and Substring(1) of "pen" is "en".
            Assert.Equal("cap", run(d => d.Name == "CAP".ToLower()));
            Assert.Equal("pen", run(d => d.Name.Substring(1) == "en"));
        }

        [Fact]
        public void FiltersAndOrdersCollections()
        {
            // With "Qty > 2", pen (3) and cap (5) are kept and ink (1) is dropped.
            Assert.Equal(new[] { "pen", "cap" }, Items().Filter("Qty > 2").Select(i => i.Name));
            Assert.Equal(new[] { "ink" }, Items().Filter(i => i.Qty < 2).Select(i => i.Name));
            // Ascending by name gives cap, ink, pen, and DescOrder gives the reverse.
            Assert.Equal(new[] { "cap", "ink", "pen" }, Items().AscOrder(i => i.Name).Select(i => i.Name));
            Assert.Equal(new[] { "pen", "ink", "cap" }, Items().DescOrder(i => i.Name).Select(i => i.Name));
            // A string filter that names an unknown property throws BaseException.
            Assert.Throws<BaseException>(() => Items().Filter("Nope > 1"));
            // The expected path is the calling method's declaring type's full name followed by the
            // method name and "()".
            Assert.Equal(typeof(UtilityJobTests).FullName + ".FiltersAndOrdersCollections()", Utility.ReadExecutionPath());
        }
    }
}
