/*
 * Holds the display texts, feature flags and clock values that the windows read through
 * principal.configuracion. Every public property reads and writes one private backing field. A new
 * instance therefore already has usable Spanish defaults, and any property assigned later
 * overrides its default. The time-based fields are captured once, when the object is built, and do
 * not change afterwards. The constructor fills only the default day and month name lists. The
 * daysName and monthsName lists start empty until something assigns them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace attendance {
    public class ResultSettingsAPI
    {
        /// <summary>
        /// All four flags start false, so a feature counts as off until something sets it.
        /// </summary>
        private bool Api_connected = false;
        private bool Api = false;
        private bool Api_rfid = false;
        private bool Api_fingerprint = false;
        /// <summary>
        /// The "hh" pattern is a 12-hour clock with no AM/PM marker. For example, 3:05:09 PM
        /// becomes "03:05:09", the same text that 3:05:09 AM gives.
        /// </summary>
        private string ServerTime = DateTime.Now.ToString("hh:mm:ss", CultureInfo.InvariantCulture);
        /// <summary>
        /// These stay empty; only the Default lists are filled by the constructor.
        /// </summary>
        private IList<string> DaysName = new List<string>();
        private IList<string> DefaultDaysName = new List<string>();
        private IList<string> MonthsName = new List<string>();
        private IList<string> DefaultMonthsName = new List<string>();
        /// <summary>
        /// Day first, then month, then a four-digit year, joined by slashes. The invariant culture
        /// keeps the separator a slash on every machine.
        /// </summary>
        private string Date = System.DateTime.Now.ToString("dd/MM/yyyy",CultureInfo.InvariantCulture);
        /// <summary>
        /// The four-argument constructor is days, hours, minutes and seconds, so this starts as
        /// zero.
        /// </summary>
        private TimeSpan DiferenciaDias = new TimeSpan(0,0,0,0);
        /// <summary>
        /// The three-argument constructor is hours, minutes and seconds, and this also starts as
        /// zero.
        /// </summary>
        private TimeSpan Diferencia = new TimeSpan(0,0,0);
        private string Label_Welcome = "!Bienvenidos!";
        private string Label_Success = "Éxito";
        private string Label_ClockIn = "Hora de Entrada a las";
        private string Label_ClockOut = "Hora de Salida a las";
        private string Label_PCAppDisabled = "Aplicación de PC no habilitada";
        private string Label_ServerConnected = "Conectado al servidor, última actualización";
        /// <summary>
        /// "dddd" is formatted with the current culture, not the invariant one. The day name and
        /// its upper-casing therefore follow the machine's language settings, so a Spanish system
        /// gives a different word than an English one.
        /// </summary>
        private string Label_ServerDayOfWeek = DateTime.Now.ToString("dddd").ToUpper();
        /// <summary>
        /// With the invariant culture, "tt" gives AM or PM. For example, 3:05:09 PM becomes
        /// "03:05:09 PM", which differs from ServerTime only by the marker.
        /// </summary>
        private string Label_ServerHour = DateTime.Now.ToString("hh:mm:ss tt",CultureInfo.InvariantCulture);
        /// <summary>
        /// The invariant culture gives English month names. For example, the seventh day of month 3
        /// gives "March 07, " followed by the four-digit year.
        /// </summary>
        private string Label_MonthDayYear = DateTime.Now.ToString("MMMM dd, yyyy",CultureInfo.InvariantCulture);
        private string Label_Entrada = "Entrada";
        private string Label_Salida = "Salida";
        private string Label_ConfigureConnection = "Configurar conexión";
        private string Label_SettingsConfigureServerConnection = "Editar conexión al servidor";
        private string Label_ServerUrl = "Url del servidor";
        private string Label_ServerToken = "Token de conexión";
        private string Label_Save = "Guardar";
        private string Label_Cancel = "Cancelar";
        private string Label_PutYourFinger = "Coloque su dedo en el lector y espere a la confirmación de captura";
        /// <summary>
        /// Window title text that fingerprint and Settings do not read; they use the two labels
        /// below instead.
        /// </summary>
        private string Label_MainWindowPCApp = "Shark Clock PC App";
        private string Label_SettingsWindow = "Configuración de conexión";
        private string Label_FingerprintWindow = "Registrar Huella digital";
        /// <summary>
        /// Each remaining message is stored as a Description/Title pair, meant to be passed
        /// together as a message box's text and caption. Settings shows the SettingsSaved and
        /// ClosingApp pairs this way.
        /// </summary>
        private string MessageDescription_NoConnection = "No existe conexión al servidor, configura la conexión al servidor para continuar";
        private string MessageTitle_NoConnection = "Error de conexión";
        private string MessageTitle_NoServerConnection = "Sin conexión al servidor";
        private string MessageDescription_ClosingApp = "La aplicación se cerrará, no se puede continuar sin conexión al servidor";
        private string MessageTitle_ClosingApp = "Cerrando aplicación";
        private string MessageDescription_PINDisabled = "No está habilitada la autenticación con PIN";
        private string MessageTitle_PINDisabled = "Error";
        private string MessageDescription_FingerprintDisabled = "No está habilitada la autenticación con huella digital";
        private string MessageTitle_FingerprintDisabled = "Error";
        private string MessageDescription_FingerprintCapturedSuccess = "La huella digital se ha capturado correctamente!";
        private string MessageTitle_FingerprintCapturedSuccess = "Éxito";
        private string MessageDescription_FingerprintCapturedError = "Ha ocurrido un error, intente de nuevo";
        private string MessageTitle_FingerprintCapturedError = "Error";
        private string MessageDescription_NoFingerprintRegistered = "No tiene registrada su huella digital, ¿Desea registrarla ahora?";
        private string MessageTitle_NoFingerprintRegistered = "Sin huella registrada";
        private string MessageDescription_SettingsSavedSuccess = "Los datos se han guardado correctamente!";
        private string MessageTitle_SettingsSavedSuccess = "Éxito";
        private string MessageDescription_SettingsSavedError = "Ocurrió un error al guardar los datos";
        private string MessageTitle_SettingsSavedError = "Error";
        private string MessageDescription_NoSettingsExit = "Si no configura su conexión no podrá utilizar la aplicación y se cerrará inmediatamente, ¿Desea Salir?";
        private string MessageTitle_NoSettingsExit = "Confirmar";

        /// <summary>
        /// The properties are plain pass-throughs with no checks. Assigning null here replaces the
        /// default, and the reader then gets null instead of the built-in text.
        /// </summary>
        public bool api_connected { get=> Api_connected; set => Api_connected=value; }
        public bool api { get=> Api; set => Api=value; }
        public bool api_rfid { get=> Api_rfid; set => Api_rfid=value; }
        public bool api_fingerprint { get=>Api_fingerprint; set =>Api_fingerprint=value; }
        public string serverTime { get=>ServerTime; set =>ServerTime=value; }
        /// <summary>
        /// The setter swaps the whole list reference, so a caller holding the old list keeps its
        /// old contents.
        /// </summary>
        public IList<string> daysName { get=>DaysName; set =>DaysName=value; }
        public IList<string> defaultDaysName { get=>DefaultDaysName; set =>DefaultDaysName=value; }
        public IList<string> monthsName { get=>MonthsName; set =>MonthsName=value; }
        public IList<string> defaultMonthsName { get=>DefaultMonthsName; set=>DefaultMonthsName=value; }
        public string date { get=>Date; set=>Date=value; }
        public TimeSpan diferenciaDias { get => DiferenciaDias; set => DiferenciaDias = value; }
        public TimeSpan diferencia { get => Diferencia; set => Diferencia = value; }
        public string label_Welcome { get=>Label_Welcome; set =>Label_Welcome=value; }
        public string label_Success { get=>Label_Success; set =>Label_Success=value; }
        public string label_ClockIn { get=>Label_ClockIn; set =>Label_ClockIn=value; }
        public string label_ClockOut { get=>Label_ClockOut; set =>Label_ClockOut=value; }
        public string label_PCAppDisabled { get=>Label_PCAppDisabled; set =>Label_PCAppDisabled=value; }
        public string label_ServerConnected { get=>Label_ServerConnected; set =>Label_ServerConnected=value; }
        public string label_ServerDayOfWeek { get=>Label_ServerDayOfWeek; set =>Label_ServerDayOfWeek=value; }
        public string label_ServerHour { get=>Label_ServerHour; set =>Label_ServerHour=value; }
        public string label_MonthDayYear { get=>Label_MonthDayYear; set =>Label_MonthDayYear=value; }
        public string label_Entrada { get=>Label_Entrada; set =>Label_Entrada=value; }
        public string label_Salida { get=>Label_Salida; set =>Label_Salida=value; }
        public string label_ConfigureConnection { get=>Label_ConfigureConnection; set=>Label_ConfigureConnection=value; }
        public string label_SettingsConfigureServerConnection { get=>Label_SettingsConfigureServerConnection; set =>Label_SettingsConfigureServerConnection=value; }
        public string label_ServerUrl { get=>Label_ServerUrl; set =>Label_ServerUrl=value; }
        public string label_ServerToken { get=>Label_ServerToken; set =>Label_ServerToken=value; }
        public string label_Save { get=> Label_Save; set =>Label_Save=value; }
        public string label_Cancel { get=>Label_Cancel; set =>Label_Cancel=value; }
        public string label_PutYourFinger { get=>Label_PutYourFinger; set =>Label_PutYourFinger=value; }
        public string label_MainWindowPCApp { get=>Label_MainWindowPCApp; set =>Label_MainWindowPCApp=value; }
        public string label_SettingsWindow { get=>Label_SettingsWindow; set =>Label_SettingsWindow=value; }
        public string label_FingerprintWindow { get=>Label_FingerprintWindow; set =>Label_FingerprintWindow=value; }
        public string messageDescription_NoConnection { get=>MessageDescription_NoConnection; set =>MessageDescription_NoConnection=value; }
        public string messageTitle_NoConnection { get=>MessageTitle_NoConnection; set =>MessageTitle_NoConnection=value; }
        public string messageTitle_NoServerConnection { get=>MessageTitle_NoServerConnection; set =>MessageTitle_NoServerConnection=value; }
        public string messageDescription_ClosingApp { get=>MessageDescription_ClosingApp; set =>MessageDescription_ClosingApp=value; }
        public string messageTitle_ClosingApp { get=>MessageTitle_ClosingApp; set =>MessageTitle_ClosingApp=value; }
        public string messageDescription_PINDisabled { get=>MessageDescription_PINDisabled; set =>MessageDescription_PINDisabled=value; }
        public string messageTitle_PINDisabled { get=>MessageTitle_PINDisabled; set =>MessageTitle_PINDisabled=value; }
        public string messageDescription_FingerprintDisabled { get=>MessageDescription_FingerprintDisabled; set =>MessageDescription_FingerprintDisabled=value; }
        public string messageTitle_FingerprintDisabled { get=>MessageTitle_FingerprintDisabled; set =>MessageTitle_FingerprintDisabled=value; }
        public string messageDescription_FingerprintCapturedSuccess { get=>MessageDescription_FingerprintCapturedSuccess; set =>MessageDescription_FingerprintCapturedSuccess=value; }
        public string messageTitle_FingerprintCapturedSuccess { get=>MessageTitle_FingerprintCapturedSuccess; set =>MessageTitle_FingerprintCapturedSuccess=value; }
        public string messageDescription_FingerprintCapturedError { get=>MessageDescription_FingerprintCapturedError; set =>MessageDescription_FingerprintCapturedError=value; }
        public string messageTitle_FingerprintCapturedError { get=>MessageTitle_FingerprintCapturedError; set =>MessageTitle_FingerprintCapturedError=value; }
        public string messageDescription_NoFingerprintRegistered { get=>MessageDescription_NoFingerprintRegistered; set =>MessageDescription_NoFingerprintRegistered=value; }
        public string messageTitle_NoFingerprintRegistered { get=>MessageTitle_NoFingerprintRegistered; set =>MessageTitle_NoFingerprintRegistered=value; }
        public string messageDescription_SettingsSavedSuccess { get=>MessageDescription_SettingsSavedSuccess; set =>MessageDescription_SettingsSavedSuccess=value; }
        public string messageTitle_SettingsSavedSuccess { get=>MessageTitle_SettingsSavedSuccess; set =>MessageTitle_SettingsSavedSuccess=value; }
        public string messageDescription_SettingsSavedError { get=>MessageDescription_SettingsSavedError; set =>MessageDescription_SettingsSavedError=value; }
        public string messageTitle_SettingsSavedError { get=>MessageTitle_SettingsSavedError; set =>MessageTitle_SettingsSavedError=value; }
        public string messageDescription_NoSettingsExit { get=>MessageDescription_NoSettingsExit; set =>MessageDescription_NoSettingsExit=value; }
        public string messageTitle_NoSettingsExit { get=>MessageTitle_NoSettingsExit; set =>MessageTitle_NoSettingsExit=value; }

        /// <summary>
        /// Each instance builds its own default lists, so changing one object's defaults does not
        /// affect another's.
        /// </summary>
        public ResultSettingsAPI()
        {
            // Sunday comes first, so index 0 through 6 matches the numeric values of
            // System.DayOfWeek. For example, (int)DayOfWeek.Wednesday, which is 3, selects
            // "Miércoles".
            DefaultDaysName.Add("Domingo");
            DefaultDaysName.Add("Lunes");
            DefaultDaysName.Add("Martes");
            DefaultDaysName.Add("Miércoles");
            DefaultDaysName.Add("Jueves");
            DefaultDaysName.Add("Viernes");
            DefaultDaysName.Add("Sábado");
            // Twelve entries starting with January, so the index is the month number minus one.
            // For example, month 9 reads index 8, "Septiembre".
            DefaultMonthsName.Add("Enero");
            DefaultMonthsName.Add("Febrero");
            DefaultMonthsName.Add("Marzo");
            DefaultMonthsName.Add("Abril");
            DefaultMonthsName.Add("Mayo");
            DefaultMonthsName.Add("Junio");
            DefaultMonthsName.Add("Julio");
            DefaultMonthsName.Add("Agosto");
            DefaultMonthsName.Add("Septiembre");
            DefaultMonthsName.Add("Octubre");
            DefaultMonthsName.Add("Noviembre");
            DefaultMonthsName.Add("Diciembre");
        }
    }
}
