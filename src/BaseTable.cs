/*
 * Base for table rows and containers: an Id plus DataArray.
 */
using System.Collections.Generic;

public class BaseTable
{
    public int Id;
    public List<BaseTable> DataArray;

    public virtual void Init()
    {
        DataArray = new List<BaseTable>();
    }
}
