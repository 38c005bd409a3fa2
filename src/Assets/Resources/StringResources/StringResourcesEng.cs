/*
 * Maps each StringResources key to its English interface text. For keys named ImagePath or Image,
 * and for RotateBanknoteBack, it returns a relative path to the English .png variant instead.
 * GetResource is one switch with no state. A key with no case comes back as its name in square
 * brackets, so a missing entry shows up on screen instead of throwing.
 */
using System;

namespace Assets.Resources.StringResources
{
    /// <summary>
    /// English lookup table for interface texts, beside StringResourcesRus: the same keys, the same
    /// link ids in AboutAppDescription, and the English variants of the image paths.
    /// </summary>
    public static class StringResourcesEng
    {
        /// <summary>
        /// An integer cast to StringResources that matches no declared name also reaches the
        /// default case.
        /// </summary>
        public static string GetResource(StringResources res)
        {
            switch (res)
            {
                // NULL gets a fixed marker text, not the "[NULL]" that the default case would
                // produce.
                case StringResources.NULL: return "StringResourceNULL";
                case StringResources.Autodetect: return "Autodetect";
                case StringResources.Settings: return "Settings";
                case StringResources.AppName: return "Banknotes 2017";
                case StringResources.AboutBnk: return "About the banknote";
                case StringResources.LumenSign: return "Against the light";
                case StringResources.LoupeSign: return "Under a magnifier";
                case StringResources.InclineSign: return "When tilted";
                case StringResources.TouchSign: return "By touch";
                case StringResources.CheckSign: return "Check";
                case StringResources.MoveCameraOnBnk: return "Point the phone's camera at the banknote.";
                case StringResources.AlignFrameWithBnk: return "Align the frame with the banknote";
                case StringResources.AppNotAcceptSign: return "The application does not guarantee 100% accuracy in checking the authenticity of banknotes";
                case StringResources.NotShowAny: return "Do not show again";
                case StringResources.Description: return "Description";
                case StringResources.Audio: return "Audio";
                case StringResources.Action: return "Action";
                case StringResources.Frames: return "Frames";
                case StringResources.Relief: return "Relief";
                case StringResources.SignsOfAuthenticity: return "Security features";
                case StringResources.Language: return "Language";
                case StringResources.CurrentLanguage: return "English";
                case StringResources.NightMode: return "Night mode";
                case StringResources.AutoRotate: return "Auto-rotate";
                case StringResources.ShowHelps: return "Hints";
                case StringResources.HowCheckAuthenticity: return "How to check a banknote's authenticity";
                case StringResources.Instruction: return "Instructions";
                case StringResources.License: return "License agreement";
                case StringResources.AboutApp: return "About the application";
                // Image paths use forward slashes and include the .png extension. The @ prefix
                // makes no difference here because the paths contain no backslashes.
                case StringResources.MoveCameraOnBanknoteImagePath: return @"Image/UI/AutoDetect/FindBanknoteTextWithoutSign-eng.png";
                case StringResources.SignAcceptedImagePath: return @"Image/UI/SignCheck/SignAcceptEng.png";
                case StringResources.SignNotAcceptedImagePath: return @"Image/UI/SignCheck/SignNotAcceptEng.png";
                // Returns the same path as SignNotAcceptedImagePath, so both keys give one image.
                case StringResources.BanknoteNotFoundImagePath: return @"Image/UI/SignCheck/SignNotAcceptEng.png";
                case StringResources.Rub2000: return "2000 roubles";
                case StringResources.Rub200: return "200 roubles";
                case StringResources.BnkDescription: return "Bank of Russia note";
                case StringResources.Camera: return "CAMERA";
                case StringResources.AutoDetectDescription: return "Recognising the banknote's denomination";
                case StringResources.AppSettingsDescription: return "Application settings";
                case StringResources.GalrimexLogoImage: return @"Image/UI/FirstScreen/GalrimexLogoEng.png";
                case StringResources.ExploreTheBanknote: return "Explore the banknote";
                case StringResources.DetermineNominalBanknote: return "Recognise the banknote";
                case StringResources.Continue: return "Continue";
                case StringResources.View: return "View";
                case StringResources.Manual: return "Controls";
                // This verbatim string keeps every line break as written, including the empty last
                // line. Its lines start at column 0 because any indentation would become part of
                // the text. Doubled quotes become single quotes around the link ids. The b, color,
                // u and link tags are rich-text markup and need a text component that understands
                // them.
                case StringResources.AboutAppDescription:
                    return
@"<b>Banknotes 2017</b>
Version 1.0.4
An information application that helps users recognise the authenticity of the new Russian 200 and 2000 rouble banknotes by some of their security features.
The application scans the visual image of the new Russian banknotes with the smartphone's camera, analyses the image to determine the denomination of the banknote, checks the presence and position of some security features on the banknote, and shows in an animated interactive form how the public security features of the banknote appear against the light, under a magnifier, by touch or when the viewing angle changes.
The accuracy of recognising the authenticity of the new Russian banknotes by some security features depends on the resolution of the smartphone's camera, the general level of lighting and the direction of the light sources. This application does not carry out an expert examination of the authenticity of banknotes.
The expert examination of the authenticity of Russian banknotes is carried out by <color=#0000FF><u><link=""CBRFLink"">credit institutions authorised by the Central Bank of the Russian Federation.</link></u></color>

Developed by Example JSC.
1 Example street, Example city, 000000, Russia
Tel. +7 (000) 000-00-00; fax: +7 (000) 000-00-01;
e-mail: <color=#0000FF><u><link=""EmailLink"">info@company.example</link></u></color>
<color=#0000FF><u><link=""GalrimexLink"">www.company.example</link></u></color>
";
                // One help text for each sign kind, in the same order as LumenSign, LoupeSign,
                // InclineSign and TouchSign above.
                case StringResources.LumenSignActionHelp: return "Raise the device and look at the image of the security feature against the light";
                case StringResources.LoupeSignActionHelp: return "Move the magnifier over the screen and look at the enlarged image of the security feature";
                case StringResources.InclineSignActionHelp: return "Tilt the device and watch how the security feature changes with the viewing angle";
                case StringResources.TouchSignActionHelp: return "Touch the highlighted image of the security feature. The device will vibrate, imitating the tactile effect";
                // Rub and Rubles give the same text.
                case StringResources.Rub: return "Roubles";
                case StringResources.Hide: return "Hide";
                case StringResources.RotateBanknote: return "Turn the banknote by 180°";
                case StringResources.HowItWork: return "How does it work?";
                case StringResources.Debug: return "Debug";
                case StringResources.Auto: return "Auto";
                case StringResources.Rubles: return "Roubles";
                case StringResources.IdentifyBanknote2017: return "Identify the 2017 banknote";
                // "\r\n" in this regular string puts the second sentence on a new line.
                case StringResources.NotAccessToTheCamera: return "Camera start error! \r\nAllow the application to access the camera in the device settings";
                // This key returns an image path, unlike RotateBanknote's text.
                case StringResources.RotateBanknoteBack: return "Image/UI/SignCheck/RotateBanknoteEng.png";
                case StringResources.SendEmailAndroidNativeCaption: return "Sending the message...";
                case StringResources.SendQuestion: return "Feedback";
                case StringResources.EnterTextHere: return "Enter your question...";
                case StringResources.Send: return "Send";
                default:
                    // ToString gives the enum name, so a key Foo becomes "[Foo]". An undefined
                    // value gives its number, so (StringResources)999 becomes "[999]".
                    return string.Format("[{0}]", res.ToString());
            }
        }
    }
}
