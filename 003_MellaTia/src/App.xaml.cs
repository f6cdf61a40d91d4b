/*
 * Shows a Launcher window at startup and switches the static Skin at runtime by reloading each
 * merged resource dictionary.
 */
using System.Windows;
using System.Windows.Controls;
using MellaTia.Models.Enums;
using MellaTia.Styles;

namespace MellaTia;

/// <summary>
///     Interaction logic for App.xaml
/// </summary>
public partial class App : Application
{
    public static Skin Skin { get; set; }

    protected override void OnStartup(StartupEventArgs e)
    {
        Launcher window = new();

        window.Show();

        base.OnStartup(e);
    }

    public void ChangeSkin(Skin newSkin)
    {
        // Returning early on an unchanged skin avoids reloading all dictionaries for nothing.
        if (Skin == newSkin)
            return;

        Skin = newSkin;

        foreach (ResourceDictionary rd in Resources.MergedDictionaries)
            if (rd is SkinResourceDictionary skinRD)
                skinRD.UpdateSource();
            else
                rd.Source = rd.Source;
    }
}
