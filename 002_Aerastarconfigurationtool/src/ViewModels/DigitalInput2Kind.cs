/*
 * Same six values and numbering as DigitalInput1Kind, in a separate type.
 */
namespace Valbetra.Dornezo.Configurator.ViewModels {
    public enum DigitalInput2Kind {
        SmokeAlarm,
        FanStepZero,
        FanStepOne,
        FanStepTwo,
        FanStepThree,
        FanStepFour,
    }
}
