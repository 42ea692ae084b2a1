/*
 * Tests ksPageGroupXp, whose goods tiles show number, name, price, amount and a picture.
 * BindGoodsItemEx lays out a fixed grid of hidden tiles. BindGoodsItemXP then fills and shows them
 * from DataSource, paging refills the same tiles, and BindItemAmount writes amounts onto the
 * filled ones. Clicks are checked on every part of a tile.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Xunit;

namespace ControlLib.Tests
{
    public class PageGroupXpTests
    {
        static ksPageGroupXp Group(int flag)
        {
            // 520 / 120 gives 4 columns and 320 / 145 gives 2 rows, so eight tiles per page.
            return new ksPageGroupXp { Flag = flag, Size = new Size(520, 320), childBtnSize = new Size(120, 145) };
        }

        static List<KsGoodsButtonXP> Tiles(ksPageGroupXp pg)
        {
            // Sorting by the integer key in lbNumber.Tag keeps results independent of Controls
            // order.
            return pg.Controls[0].Controls.OfType<KsGoodsButtonXP>().OrderBy(b => int.Parse((string)b.lbNumber.Tag)).ToList();
        }

        static string Shown(ksPageGroupXp pg)
        {
            return string.Join(",", Tiles(pg).Where(b => b.Visible).Select(b => b.lbNumber.Text + " " + b.lbName.Text + " " + b.lbPrice.Text));
        }

        [Fact]
        public void EightTilesArePagedByEightAndKeepTheLastPage()
        {
            PageGroupTests.WithPictures(dt =>
            {
                // Adds six rows to the four from WithPictures: ten goods page as 8 + 2. Only rows
                // 0 and 1 name pictures that exist.
                for (int i = 4; i < 10; i++) dt.Rows.Add(i.ToString(), "商品" + i, "N" + i, "kg", null, null, i + 12.5m);
                ksPageGroupXp pg = Group(2);
                pg.DataSource = dt;
                using (new ShopForm(pg))
                {
                    pg.BindGoodsItemEx();
                    Assert.Equal(8, Tiles(pg).Count);
                    Assert.Equal(4, Tiles(pg).Select(b => b.Left).Distinct().Count());
                    Assert.Equal(2, Tiles(pg).Select(b => b.Top).Distinct().Count());
                    Assert.Equal("", Shown(pg));

                    pg.BindGoodsItemXP();
                    Assert.Equal(8, Tiles(pg).Count(b => b.Visible));
                    Assert.StartsWith("N0 商品0 12.50/kg,N1 商品1 13.50/kg,", Shown(pg));
                    Assert.Equal(Color.Red.ToArgb(), Ui.PixelOf(Tiles(pg)[0].picGoods.BackgroundImage).ToArgb());
                    Assert.Equal(Color.Lime.ToArgb(), Ui.PixelOf(Tiles(pg)[1].picGoods.BackgroundImage).ToArgb());
                    // Row 2 names a missing file, and its tile gets no image at all.
                    Assert.Null(Tiles(pg)[2].picGoods.BackgroundImage);

                    pg.PreGoodsPageXp();
                    Assert.StartsWith("N0 商品0 12.50/kg,", Shown(pg));
                    pg.NextGoodsPageXp();
                    Assert.Equal("N8 商品8 20.50/kg,N9 商品9 21.50/kg", Shown(pg));
                    pg.NextGoodsPageXp();
                    Assert.Equal("N8 商品8 20.50/kg,N9 商品9 21.50/kg", Shown(pg));
                    pg.PreGoodsPageXp();
                    Assert.StartsWith("N0 商品0 12.50/kg,", Shown(pg));
                    Assert.Equal(8, Tiles(pg).Count);
                }
            });
        }

        [Fact]
        public void BindItemAmountWritesQuantityTimesPriceOnFilledTiles()
        {
            ksPageGroupXp pg = Group(2);
            pg.DataSource = Ui.Goods(6);
            using (new ShopForm(pg))
            {
                pg.BindGoodsItemEx();
                pg.BindGoodsItemXP();
                pg.BindItemAmount(3);
                // Amount is quantity × price with 元 appended, for example 3 × 12.5 = "37.5元". Six
                // goods fill six tiles, and the two unused tiles get "".
                Assert.Equal(new[] { "37.5元", "40.5元", "43.5元", "46.5元", "49.5元", "52.5元", "", "" }, Tiles(pg).Select(b => b.lbAmount.Text));
                KsGoodsButtonXP tile = Tiles(pg)[0];
                // Each label must be at least as tall as its font, so the text is not clipped.
                Assert.All(new[] { tile.lbNumber, tile.lbName, tile.lbPrice, tile.lbAmount }, l => Assert.True(l.Height >= l.Font.Height, l.Name));
            }
        }

        [Fact]
        public void AClickOnAnyPartOfATilePassesItsKeyAndFlag()
        {
            ksPageGroupXp pg = Group(3);
            pg.DataSource = Ui.Goods(3);
            using (ShopForm form = new ShopForm(pg))
            {
                pg.BindGoodsItemEx();
                pg.BindGoodsItemXP();
                KsGoodsButtonXP tile = Tiles(pg)[1];
                // Clicking any of the six parts reports the tile's key "1" with flag 3.
                foreach (var part in new System.Windows.Forms.Control[] { tile.lbParent, tile.lbNumber, tile.lbName, tile.lbPrice, tile.lbAmount, tile.picGoods })
                    Ui.Click(part);
                Assert.Equal(Enumerable.Repeat("1/3", 6), form.Clicks);
            }
        }
    }
}
