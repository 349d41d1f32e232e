/*
 * Six input settings numbered 0 to 5: SmokeAlarm, then FanStepZero to FanStepFour.
 */
namespace Valbetra.Dornezo.Configurator.ViewModels {
    public enum DigitalInput1Kind {
        SmokeAlarm,
        FanStepZero,
        FanStepOne,
        FanStepTwo,
        FanStepThree,
        FanStepFour,
    }
}
