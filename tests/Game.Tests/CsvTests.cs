/*
 * Runs CSV2Class<Row> over inline CSV text and checks three things: how header cells map to Row's
 * properties, how cells become int, long, float, double and string values, and which lines are
 * dropped. Parse is the single entry point. It builds a reader, loads the text and returns the All
 * list, so each test sees only the parsed rows. The first test sets the current culture to German
 * to show that numeric cells read the same under decimal commas, and the finally block restores
 * the culture for what runs after.
 */
using System.Collections.Generic;
using System.Globalization;
using Xunit;

// CSV2Class / CSV2ClassBase: the reader that every data table goes through.
public class CsvTests : Fresh
{
    /// <summary>
    /// Row mixes public setters with a private Name and covers the int, float, long and double
    /// types, so a correct parse must also fill a non-public property, read back through NameValue.
    /// </summary>
    class Row : CSV2ClassBase
    {
        public int ID { get; set; }
        string Name { get; set; }
        public string NameValue => Name;
        public float Speed { get; set; }
        public long Big { get; set; }
        public double Rate { get; set; }
    }

    static List<Row> Parse(string csv)
    {
        var reader = new CSV2Class<Row>();
        reader.Load(csv);
        return reader.All;
    }

    [Fact]
    public void HeaderNamesThePropertiesAndEndOrUnknownColumnsAreIgnored()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // a device with decimal commas
        try
        {
            // The Other and END columns match no property and are passed over; 9000000000 exceeds
            // int range, which is why Big is a long.
            Row r = Assert.Single(Parse("ID,Name,Speed,Big,Rate,Other,END\r\n7,Tom,1.5,9000000000,0.25,x,end\r\n"));
            Assert.Equal((7, "Tom", 1.5f, 9000000000L, 0.25), (r.ID, r.NameValue, r.Speed, r.Big, r.Rate));
            new tangent.tomrun.data.EtcConfigDataLoader().SetData("Key,Value\nMegaHeadStartDuration_Base,2.5\n");
            Assert.Equal(2.5f, tangent.tomrun.data.EtcConfigManager.Instance.GetFloat("MegaHeadStartDuration_Base"));
        }
        finally { CultureInfo.CurrentCulture = culture; }
        Assert.Equal(7, Assert.Single(Parse("ID,Name,,,,\n7,Tom,,,,\n")).ID); // empty end columns side by side
    }

    [Fact]
    public void EmptyCellsGiveZeroOrEmptyAndQuotedCommasStayInOneCell()
    {
        // The first data row is all empty cells, the second quotes a comma, and the third has only
        // two of the three cells.
        List<Row> rows = Parse("ID,Name,Speed\n,,\n2,\"a,b\",3\n4,d\n");
        Assert.Equal((0, "", 0f), (rows[0].ID, rows[0].NameValue, rows[0].Speed));
        // The quoted cell stays one cell but keeps its quote marks, so the name reads "a,b" with
        // the quotes and Speed still gets 3.
        Assert.Equal(("\"a,b\"", 3f), (rows[1].NameValue, rows[1].Speed));
        Assert.Equal((4, "d", 0f), (rows[2].ID, rows[2].NameValue, rows[2].Speed)); // a short row's missing cells
    }

    [Fact]
    public void LinesWithoutACommaAreSkipped()
    {
        // Of the lines after the header, only 1,A and 2,B contain a comma; the empty line and note
        // produce no rows.
        List<Row> rows = Parse("ID,Name\n1,A\n\nnote\n2,B\n");
        Assert.Equal(new[] { 1, 2 }, rows.ConvertAll(r => r.ID));
    }
}
