using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GARDENOR.Configurator.ViewModel;
using GARDENOR.Shared.DB;
using Shared.DB.DTO;
using Shared.DB.Model;
using Xunit;

namespace GARDENOR.Tests
{
    /// <summary>
    /// The configurator's unit tree over the rows 10 (unit A at the root), 11 (B below A), 12 (B at
    /// the root) and 13 (C below A). EF builds no model of the program's entities under Mono (its
    /// scan of the program's types meets WPF), so the rows go into the data layer's cache, where a
    /// database load leaves them.
    /// </summary>
    public class GTUnitTreeTests : IDisposable
    {
        private readonly GTDataBaseCache _cache = (GTDataBaseCache)typeof(GTAbstractDataBase)
            .GetField("Cache", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GTDataBase.GetInstance());

        public GTUnitTreeTests()
        {
            _cache.TblUnitDto = new List<GTUnitDto>
            {
                new GTUnitDto { IntId = 1, TxtUnitName = "A" }, new GTUnitDto { IntId = 2, TxtUnitName = "B" }, new GTUnitDto { IntId = 3, TxtUnitName = "C" }
            };
            _cache.MultiUnitAggregationDto = new List<GTMultiUnitEntity>
            {
                new GTMultiUnitEntity { IntId = 10, AncestorId = -1, UnitId = 1 }, new GTMultiUnitEntity { IntId = 11, AncestorId = 10, UnitId = 2 },
                new GTMultiUnitEntity { IntId = 12, AncestorId = -1, UnitId = 2 }, new GTMultiUnitEntity { IntId = 13, AncestorId = 10, UnitId = 3 }
            };
        }

        public void Dispose()
        {
            _cache.TblUnitDto = null;
            _cache.MultiUnitAggregationDto = null;
        }

        [Fact]
        public void TheTreeIsReadFromTheRowsBelowThePseudoRoot()
        {
            var root = GTUnitTreeViewModel.Read();

            Assert.Equal((-1L, "Standard"), (root.Id, root.Name));
            Assert.Equal(new[] { "A", "B" }, root.Children.Select(x => x.Name));
            var a = root.Children[0];
            Assert.Equal(new[] { (11L, 2L), (13L, 3L) }, a.Children.Select(x => (x.Id, x.UnitId)));
            Assert.All(a.Children, x => Assert.Same(a, x.Parent));
        }

        [Fact]
        public void ANodeGoesOnlyBelowANodeWhosePathAndChildrenLackItsUnit()
        {
            var tree = new GTUnitTreeViewModel();
            var root = tree[0];
            var a = root.Children[0];
            var b = root.Children[1];
            var c = a.Children[1];

            Assert.False(tree.CanDrop(a, c));
            Assert.False(tree.CanDrop(a.Children[0], root));
            Assert.False(tree.CanDrop(root, c));
            Assert.False(tree.CanDrop(b, null));
            Assert.False(tree.Put(a, c));
            Assert.Same(root, a.Parent);

            Assert.True(tree.Put(b, c));
            Assert.Equal(new[] { a }, root.Children);
            Assert.Equal((c, b), (b.Parent, c.Children.Single()));
        }
    }
}
