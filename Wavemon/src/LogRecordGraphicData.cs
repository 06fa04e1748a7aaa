/*
 * Holds one chart point: a date with two values and their matching averages. The fields default to
 * NaN, but the constructor sets all five, so NaN appears only when it is passed in or assigned.
 */
using System;
using GeoLoc;
using UnitsNet;

namespace Wavemon
{
  public class LogRecordGraphicData
  {
    private DateTime _date;
    public DateTime Date  { get{ return _date; } set { _date = value; } }

    private double _value1 = double.NaN;
    public double Value1  { get{ return _value1; } set { _value1 = value; } }

    private double _value2 = double.NaN;
    public double Value2  { get{ return _value2; } set { _value2 = value; } }

    private double _avg1 = double.NaN;
    public double Avg1  { get{ return _avg1; } set { _avg1 = value; } }

    private double _avg2 = double.NaN;
    public double Avg2  { get{ return _avg2; } set { _avg2 = value; } }


    /// <summary>
    /// Arguments pair each value with its average (value1, avg1, value2, avg2), which differs from
    /// the field order.
    /// </summary>
    public LogRecordGraphicData( DateTime date , double value1 , double avg1 , double value2 , double avg2 )
    {
      _date = date;
      _value1 = value1;
      _value2 = value2;
      _avg1 = avg1;
      _avg2 = avg2;
    }

  }//class LogRecordGraphicData
}//namespace Wavemon
