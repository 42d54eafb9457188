/*
 * Numbered software kinds; the form passes one to device detection, and Unknown (0) is its
 * default.
 */
namespace Selbera.Drivers.DriverInstaller
{
    public enum TelveriaSoftwareName
    {
        Unknown = 0,
        Land = 1,
        LandWireless = 2,
        PCal = 3,
        LogII = 4,
        LogIIWireless = 5,
        Fit = 6,
        TelveriaLab = 7,
        TELVERIA_CALIBRATION_CONTROLLER = 8,
        COMM_GP50 = 9,
    }
}
