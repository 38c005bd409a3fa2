/*
 * Maps each StringResources key to Russian display text through a single switch. Most keys return
 * UI labels, help sentences and button captions. Several return relative image paths instead of
 * text, and one returns a long rich-text block. Keys without a case fall through to a bracketed
 * fallback.
 */
using System;

namespace Assets.Resources.StringResources
{
    public static class StringResourcesRus
    {
        /// <summary>
        /// Pure lookup with no state: each call returns a literal or, in the default case, a
        /// formatted string.
        /// </summary>
        public static string GetResource(StringResources res)
        {
            switch (res)
            {
                // The NULL key yields a visible marker string rather than empty text, so an unset
                // key shows up on screen.
                case StringResources.NULL: return "StringResourceNULL";
                case StringResources.Autodetect: return "Автоопределение";
                case StringResources.Settings: return "Настройки";
                case StringResources.AppName: return "Банкноты 2017";
                case StringResources.AboutBnk: return "О банкноте";
                case StringResources.LumenSign: return "На просвет";
                case StringResources.LoupeSign: return "Под лупой";
                case StringResources.InclineSign: return "При наклоне";
                case StringResources.TouchSign: return "На ощупь";
                case StringResources.CheckSign: return "Проверить";
                case StringResources.MoveCameraOnBnk: return "Наведите камеру телефона на банкноту.";
                case StringResources.AlignFrameWithBnk: return "Совместите рамку с банкнотой";
                case StringResources.AppNotAcceptSign: return "Приложение не гарантирует 100% точность определения подлинности банкнот";
                case StringResources.NotShowAny: return "Больше не показывать";
                case StringResources.Description: return "Описание";
                case StringResources.Audio: return "Аудио";
                case StringResources.Action: return "Действие";
                case StringResources.Frames: return "Рамки";
                case StringResources.Relief: return "Рельеф";
                case StringResources.SignsOfAuthenticity: return "Признаки подлинности";
                case StringResources.Language: return "Язык";
                case StringResources.CurrentLanguage: return "Русский";
                case StringResources.NightMode: return "Ночной режим";
                case StringResources.AutoRotate: return "Автоповорот";
                case StringResources.ShowHelps: return "Подсказки";
                case StringResources.HowCheckAuthenticity: return "Как определить подлинность банкноты";
                case StringResources.Instruction: return "Инструкция";
                case StringResources.License: return "Лицензионное соглашение";
                case StringResources.AboutApp: return "О приложении";
                // These cases return resource paths, not display text. The Rus suffix on each file
                // name marks the Russian variant of the image.
                case StringResources.MoveCameraOnBanknoteImagePath: return @"Image/UI/AutoDetect/FindBanknoteTextWithoutSign-rus.png";
                case StringResources.SignAcceptedImagePath: return @"Image/UI/SignCheck/SignAcceptRus.png";
                case StringResources.SignNotAcceptedImagePath: return @"Image/UI/SignCheck/SignNotAcceptRus.png";
                // Banknote-not-found returns the same image path as the not-accepted case.
                case StringResources.BanknoteNotFoundImagePath: return @"Image/UI/SignCheck/SignNotAcceptRus.png";
                case StringResources.Rub2000: return "2000 рублей";
                case StringResources.Rub200: return "200 рублей";
                case StringResources.BnkDescription: return "Билет банка России";
                case StringResources.Camera: return "КАМЕРА";
                case StringResources.AutoDetectDescription: return "Определение номинала банкноты";
                case StringResources.AppSettingsDescription: return "Настройки приложения";
                case StringResources.GalrimexLogoImage: return @"Image/UI/FirstScreen/GalrimexLogoRus.png";
                case StringResources.ExploreTheBanknote: return "Исследуйте банкноту";
                case StringResources.DetermineNominalBanknote: return "Распознайте банкноту";
                case StringResources.Continue: return "Продолжить";
                case StringResources.View: return "Просмотр";
                case StringResources.Manual: return "Управление";
                // In this verbatim string the line breaks are part of the value, so the
                // continuation lines start at column one to avoid leading spaces. Each doubled
                // quote becomes one quote character. The text carries rich-text tags for bold,
                // color, underline and link, and the link ids name each clickable span.
                case StringResources.AboutAppDescription:
                    return 
@"<b>Банкноты 2017</b>
Версия 1.0.4
Информационное приложение для помощи пользователям в распознавании подлинности по некоторым защитным признакам новых российских банкнот 200 рублей и 2000 рублей.
Приложение позволяет сканировать визуальный образ новых российских банкнот при помощи камеры смартфона, анализирует полученное изображение для определения номинала представленной банкноты, оценивая наличие и расположение на банкноте некоторых защитных признаков, в анимированной интерактивной форме демонстрирует проявление публичных защитных признаков банкноты, контролируемых на просвет, под лупой, на ощупь или при изменении угла зрения.
Точность функции распознавания подлинности новых российских банкнот на основе некоторых защитных признаков зависит от разрешающей способности камеры смартфона, общего уровня освещенности и направленности источников света. Данное приложение не проводит экспертизу подлинности банкнот.
Экспертное определение подлинности российских банкнот осуществляют <color=#0000FF><u><link=""CBRFLink"">кредитные организации, уполномоченные Центральным банком Российской Федерации.</link></u></color>

Разработано Акционерным обществом «Пример».
000000, ул. Примерная, 1, г. Примерный, Россия 
Тел. +7 (000) 000-00-00; факс: +7 (000) 000-00-01;
e-mail: <color=#0000FF><u><link=""EmailLink"">info@company.example</link></u></color>
<color=#0000FF><u><link=""GalrimexLink"">www.company.example</link></u></color>
";
                // The four ActionHelp texts match the lumen, loupe, incline and touch sign types.
                // Each tells the user which gesture or device movement reveals the sign.
                case StringResources.LumenSignActionHelp: return "Поднимите устройство и рассмотрите изображение защитного признака на просвет";
                case StringResources.LoupeSignActionHelp: return "Перемещайте лупу по экрану и рассматривайте увеличенное изображение защитного признака";
                case StringResources.InclineSignActionHelp: return "Наклоняйте устройство и рассматривайте поведение защитного признака при изменении угла зрения";
                case StringResources.TouchSignActionHelp: return "Прикоснитесь к выделенному изображению защитного признака. Устройство будет вибрировать, имитируя тактильный эффект";
                // Rub and Rubles return the same word.
                case StringResources.Rub: return "Рублей";
                case StringResources.Hide: return "Скрыть";
                case StringResources.RotateBanknote: return "Поверните банкноту на 180°";
                case StringResources.HowItWork: return "Как это работает?";
                case StringResources.Debug: return "Отладка";
                case StringResources.Auto: return "Авто";
                case StringResources.Rubles: return "Рублей";
                case StringResources.IdentifyBanknote2017: return "Определите банкноту  2017";
                // In this regular string the \r\n escape puts the second sentence on its own line.
                case StringResources.NotAccessToTheCamera: return "Ошибка запуска камеры! \r\nНеобходимо предоставить приложению доступ к камере в настройках устройства";
                // Despite its name, this key returns an image path.
                case StringResources.RotateBanknoteBack: return "Image/UI/SignCheck/RotateBanknoteRus.png";
                case StringResources.SendEmailAndroidNativeCaption: return "Отправка сообщения...";
                case StringResources.SendQuestion: return "Обратная связь";
                case StringResources.EnterTextHere: return "Введите свой вопрос...";
                case StringResources.Send: return "Отправить";
                // Unlisted keys return the enum name in square brackets, so a member named Foo
                // would come back as "[Foo]" and a missing translation is easy to spot.
                default:
                    return string.Format("[{0}]", res.ToString());
            }
        }
    }
}
