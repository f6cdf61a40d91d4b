/*
 * Turns a size value into a Thickness whose only non-zero side is the right margin, one third of
 * the value: value minus two thirds of it, so 90 gives 30. ConvertBack returns null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace MellaTia.Converter
{
    public class AppButtonMarginConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            double factor = (System.Convert.ToDouble(value) * 2) / 3;
            factor = System.Convert.ToDouble(value) - factor;

            return new Thickness(0, 0, factor, 0);
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
