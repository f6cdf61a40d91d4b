/*
 * Turns a size value into equal top and bottom margins: one third of the value above 160, one
 * quarter at or below it. So 240 gives 80 and 160 gives 40. ConvertBack returns null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace MellaTia.Converter
{
    public class LeftRightBtnMarginConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            double factor = System.Convert.ToDouble(value) > 160 ? System.Convert.ToDouble(value) / 3 : System.Convert.ToDouble(value) / 4;

            return new Thickness(
               0,
               factor,
               0,
               factor
               );
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
