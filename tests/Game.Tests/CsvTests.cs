using System.Collections.Generic;
using Xunit;

// CSV2Class / CSV2ClassBase: the reader that every data table goes through.
public class CsvTests : Fresh
{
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
        Row r = Assert.Single(Parse("ID,Name,Speed,Big,Rate,Other,END\r\n7,Tom,1.5,9000000000,0.25,x,end\r\n"));
        Assert.Equal((7, "Tom", 1.5f, 9000000000L, 0.25), (r.ID, r.NameValue, r.Speed, r.Big, r.Rate));
    }

    [Fact]
    public void EmptyCellsGiveZeroOrEmptyAndQuotedCommasStayInOneCell()
    {
        List<Row> rows = Parse("ID,Name,Speed\n,,\n2,\"a,b\",3\n");
        Assert.Equal((0, "", 0f), (rows[0].ID, rows[0].NameValue, rows[0].Speed));
        Assert.Equal(("\"a,b\"", 3f), (rows[1].NameValue, rows[1].Speed));
    }

    [Fact]
    public void LinesWithoutACommaAreSkipped()
    {
        List<Row> rows = Parse("ID,Name\n1,A\n\nnote\n2,B\n");
        Assert.Equal(new[] { 1, 2 }, rows.ConvertAll(r => r.ID));
    }
}
