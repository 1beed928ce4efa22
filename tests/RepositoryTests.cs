/*
 * Builds a small order model from the library's generic bases: a context, an entity, a DTO with
 * the same properties, a DAO and a BL repository, and a named data provider. The first test
 * creates, updates and deletes through the BL object, then reads the result back through the BL
 * and through a new context. The second registers EchoOrderData under a name and checks that the
 * provider built with that name returns what the echo provider returns.
 */
using System.Collections.Generic;
using System.Linq;
using Infra.Helper.Behavior;
using Infra.Helper.Common;
using Infra.Helper.Lock;
using Microsoft.Practices.Unity;
using Telerik.OpenAccess;
using Xunit;

namespace Infra.Tests
{
    /// <summary>
    /// The test reads entities through a new instance of this context, so what the DAO stored must
    /// be visible beyond the instance that stored it.
    /// </summary>
    public class ValidShopContext : OpenAccessContext { }

    public class ValidOrderEntity
    {
        public int Id { get; set; }
        public string Item { get; set; }
        public int Qty { get; set; }
    }

    /// <summary>
    /// The DTO has the same property names and types as ValidOrderEntity.
    /// </summary>
    public class ValidOrderDto : ADataTransferObject
    {
        public int Id { get; set; }
        public string Item { get; set; }
        public int Qty { get; set; }
    }

    public class ValidOrderDao : DaoRepository<ValidShopContext, ValidOrderEntity, ValidOrderDto> { }

    public class ValidOrderBL : BLRepository<ValidOrderDto> { }

    public class ValidOrderProvider : BasicApplicationDataProvider<ValidOrderDto>
    {
        /// <summary>
        /// The name is the container registration the provider looks up, and it is reported back as
        /// ProviderName.
        /// </summary>
        public ValidOrderProvider(string name) : base(name) { }
    }

    /// <summary>A registered provider that answers with what it is given.</summary>
    public class EchoOrderData : IApplicationData<ValidOrderDto>, ILogicalKey<ValidOrderDto>, ISearchCriteria<ValidOrderDto>
    {
        /// <summary>
        /// These are static, so the test can check with Assert.Same that the provider's results are
        /// these very objects.
        /// </summary>
        public static readonly ValidOrderDto Order = new ValidOrderDto();
        public static readonly ILock Lock = new LockRepository();
        public ValidOrderDto GetData() { return Order; }
        public IList<ValidOrderDto> Search() { return new[] { Order }; }
        /// <summary>
        /// Search, QueryData and DeleteData hand back whatever the criteria or key return. Given an
        /// EchoOrderData as the key, each yields Order.
        /// </summary>
        public IList<ValidOrderDto> Search(ISearchCriteria<ValidOrderDto> criteria) { return criteria.Search(); }
        public ValidOrderDto QueryData(ILogicalKey<ValidOrderDto> logicalkey) { return logicalkey.GetData(); }
        public ValidOrderDto CreateData(ValidOrderDto data) { return data; }
        public ValidOrderDto UpdateData(ValidOrderDto data) { return data; }
        public ValidOrderDto DeleteData(ILogicalKey<ValidOrderDto> logicalkey) { return logicalkey.GetData(); }
        public ILock LockData(ILogicalKey<ValidOrderDto> logicalkey) { return Lock; }
    }

    public class RepositoryTests
    {
        [Fact]
        public void DaoRepositoryKeepsEntitiesAndBLRepositoryHandsEachCallToIt()
        {
            // DaoObject is set before any call, because the BL repository passes every call to it.
            var bl = new ValidOrderBL { DaoObject = new ValidOrderDao() };
            bl.Create(new ValidOrderDto { Id = 1, Item = "pen", Qty = 2 });
            bl.Create(new ValidOrderDto { Id = 2, Item = "ink", Qty = 5 });
            bl.Update(new ValidOrderDto { Id = 1, Item = "pen", Qty = 3 });
            // The delete names the row by a DTO whose values equal order 2.
            bl.Delete(new ValidOrderDto { Id = 2, Item = "ink", Qty = 5 });

            // Only order 1 remains, with the updated quantity 3.
            Assert.Equal(new[] { "pen:3" }, bl.ReadAll().Select(d => d.Item + ":" + d.Qty));
            Assert.Equal(1, new ValidShopContext().GetAll<ValidOrderEntity>().Count(e => e.Qty == 3));
            // ReadBy filters with the predicate. Qty > 2 matches only pen with 3, so the count is
            // 1, and Qty > 3 matches nothing.
            QueryResult<ValidOrderDto> result = bl.ReadBy(d => d.Qty > 2);
            Assert.Equal(1, result.RecordCount);
            Assert.Equal("pen", result.QueryData.Single().Item);
            Assert.Equal(0, bl.ReadBy(d => d.Qty > 3).RecordCount);
        }

        [Fact]
        public void BasicApplicationDataProviderHandsEachCallToTheRegisteredProvider()
        {
            // EchoOrderData is registered under "echo", the name given to the provider next.
            TestSupport.NewContainer().RegisterType<IApplicationData<ValidOrderDto>, EchoOrderData>("echo");
            IApplicationData<ValidOrderDto> provider = new ValidOrderProvider("echo");
            var key = new EchoOrderData();
            var order = new ValidOrderDto();

            // Search(key) reaches EchoOrderData.Search(criteria), which calls key.Search() and
            // returns the one-item list holding Order.
            Assert.Same(EchoOrderData.Order, provider.Search(key).Single());
            Assert.Same(EchoOrderData.Order, provider.QueryData(key));
            Assert.Same(order, provider.CreateData(order));
            Assert.Same(order, provider.UpdateData(order));
            Assert.Same(EchoOrderData.Order, provider.DeleteData(key));
            Assert.Same(EchoOrderData.Lock, provider.LockData(key));
            Assert.Equal("echo", ((IApplicationDataProvider<ValidOrderDto>)provider).ProviderName);
            // A provider with a null name gives null from Search and does not throw.
            Assert.Null(((IApplicationData<ValidOrderDto>)new ValidOrderProvider(null)).Search(key));
        }
    }
}
