// Stand-in for the marshal delegates that the Android binding generator writes into each binding
// assembly (one a JNI signature: P/L handle, Z bool, I int, F float, C char, V void). They type
// the callbacks the binding hands to JNINativeWrapper.
using System;

delegate void _JniMarshal_PPC_V(IntPtr p0, IntPtr p1, char p2);
delegate void _JniMarshal_PPF_V(IntPtr p0, IntPtr p1, float p2);
delegate void _JniMarshal_PPIIFF_V(IntPtr p0, IntPtr p1, int p2, int p3, float p4, float p5);
delegate IntPtr _JniMarshal_PPI_L(IntPtr p0, IntPtr p1, int p2);
delegate void _JniMarshal_PPI_V(IntPtr p0, IntPtr p1, int p2);
delegate bool _JniMarshal_PPI_Z(IntPtr p0, IntPtr p1, int p2);
delegate IntPtr _JniMarshal_PPLI_L(IntPtr p0, IntPtr p1, IntPtr p2, int p3);
delegate bool _JniMarshal_PPLLLII_Z(IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3, IntPtr p4, int p5, int p6);
delegate IntPtr _JniMarshal_PPLL_L(IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3);
delegate IntPtr _JniMarshal_PPL_L(IntPtr p0, IntPtr p1, IntPtr p2);
delegate void _JniMarshal_PPL_V(IntPtr p0, IntPtr p1, IntPtr p2);
delegate bool _JniMarshal_PPL_Z(IntPtr p0, IntPtr p1, IntPtr p2);
delegate void _JniMarshal_PPZIIII_V(IntPtr p0, IntPtr p1, bool p2, int p3, int p4, int p5, int p6);
delegate void _JniMarshal_PPZ_V(IntPtr p0, IntPtr p1, bool p2);
delegate bool _JniMarshal_PPZ_Z(IntPtr p0, IntPtr p1, bool p2);
delegate char _JniMarshal_PP_C(IntPtr p0, IntPtr p1);
delegate float _JniMarshal_PP_F(IntPtr p0, IntPtr p1);
delegate int _JniMarshal_PP_I(IntPtr p0, IntPtr p1);
delegate IntPtr _JniMarshal_PP_L(IntPtr p0, IntPtr p1);
delegate void _JniMarshal_PP_V(IntPtr p0, IntPtr p1);
delegate bool _JniMarshal_PP_Z(IntPtr p0, IntPtr p1);
