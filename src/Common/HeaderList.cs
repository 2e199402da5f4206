/*
 * Holds eleven Japanese grid column titles, the same texts in the same order as Message's
 * main-grid header fields.
 */
using System;

namespace AmaCheck.Common
{
    public class HeaderList
    {
        public HeaderList()
        {
        }

        public static String[] ProductItemHeader =
            new String[11] {"ID", "ASIN", "画像", "商品名", "FBA数",
                            "在庫数", "カート価格", "減少1", "減少2",
                            "更新日", "取得状況"};
    } 


}
