/// <summary>
/// Parsed from Jsons/TableConfig: the names of the row types TableManager loads.
/// </summary>
public class TableConfig:BaseTable
{
   public string [] tables;
}
