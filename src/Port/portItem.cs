/*
 * A user control that sets up one port pin: the three radio buttons pick unused, input or output,
 * and the pull-up, Nch, output-1 and IO-change checkboxes are enabled or disabled to match that
 * pick. Each change handler recomputes the _inuse flag and then calls RefreshParentPortInuse,
 * which looks for an enclosing Port78K0 and asks it to refresh its in-use indicator. The Nch and
 * Pullup properties decide whether those two checkboxes appear, and In decides whether input can
 * be chosen. The is* properties report a setting only when its control is both enabled and
 * checked.
 */
using System;
using System.Windows.Forms;
using MacroCtrl.Common;

namespace MacroCtrl.Port
{
    /// <summary>ポートの設定</summary>
    public partial class portItem : MacroControl
    {
        private string pm, pmn;
        private bool hasNch, hasPU;

        /// <summary>マクロ名</summary>
        public override string MacroName
        {
            // Plain concatenation, so Pm "A" and Pmn "3" give "A3"; a null part adds nothing to
            // the result.
            get { return pm + pmn; }
        }
        
        /// <summary>コンストラクタ</summary>
        public portItem()
        {
            InitializeComponent();
            // This runs before any Nch or Pullup value is set, so hasNch and hasPU are still false
            // here.
            SetItemDefault();
        }

        public void SetItemDefault()
        {
            // If neither input nor output is enabled, nothing is reset, and _inuse keeps its
            // current value.
            if( rdbIn.Enabled || rdbOut.Enabled ) {
                rdbUnused.Checked = true;	//Changed() is called, when the selection of radiobutton is changed
                chk1.Enabled = false;
                chk1.Checked = false;
                if( hasNch ) {
                    chkNch.Enabled = true;	// 外部プロパティから設定されるのでEnabledにしている
                    chkNch.Checked = false;
                }
                if( hasPU ) {
                    chkPU.Enabled = true;	// 外部プロパティから設定されるのでEnabledにしている
                    chkPU.Checked = false;	
                }
                // The checkbox handler recomputes _inuse, so the direct assignment below must come
                // after it to leave the port marked unused.
                chkChgIO.Checked = false;

                _inuse = false;
            }
        }
        
        public string Caption
        {
            set{ groupBox1.Text = value; }
        }

        public string Pm
        {
            get{ return pm; }
            set
            {
                pm = value;
                // The pin name also becomes _name.
                _name = pm;
            }
        }

        public string Pmn
        {
            get{ return pmn; }
            set{ pmn = value; }
        }

        public bool Nch
        {
            get{ return hasNch; }
            set
            {
                hasNch = value;
                // Visibility follows the flag, but this setter only ever turns Enabled on, never
                // off.
                chkNch.Visible = hasNch;
                if( hasNch ) {
                    chkNch.Enabled = true;	// 外部プロパティから設定されるのでEnabledにしている
                }
            }
        }

        public bool Pullup
        {
            get{ return hasPU; }
            set
            {
                hasPU = value;
                chkPU.Visible = hasPU;
                if( hasPU ) {
                    chkPU.Enabled = true;	// 外部プロパティから設定されるのでEnabledにしている
                }
            }
        }

        /// <summary>ポートの設定状態（入力可能ならtrue、出力専用ならfalse）</summary>
        public bool In
        {
            get { return rdbIn.Enabled; }
            set { rdbIn.Enabled = value; }
        }

        /// <summary>入力ラジオボタンがチェックされていればtrue</summary>
        public bool isIn
        {
            // Checking Enabled means a disabled input choice never reports input, even when it is
            // still checked.
            get{ return rdbIn.Enabled && rdbIn.Checked; }
        }
        
        /// <summary>出力ラジオボタンがチェックされていればtrue</summary>
        public bool isOut
        {
            get{ return rdbOut.Enabled && rdbOut.Checked; }
        }

        /// <summary>NchチェックボックスにチェックされているかどうかをBool値で返す</summary>
        public bool isNch
        {
            get{	return hasNch && chkNch.Enabled && chkNch.Checked; }
        }

        /// <summary>プルアップチェックボックスがチェックされていればtrue</summary>
        public bool isPU
        {
            get{	return hasPU && chkPU.Enabled && chkPU.Checked; }
        }

        /// <summary>1出力チェックボックスがチェックされていればtrue</summary>
        public bool isOut1
        {
            get{	return chk1.Enabled && chk1.Checked; }
        }

        /// <summary>入出力切替チェックボックスがチェックされていればtrue</summary>
        public bool isChangeIO
        {
            get{	return chkChgIO.Enabled && chkChgIO.Checked; }
        }
        
        /// <summary>
        /// 未使用ラジオボタンがチェックされると、Nchチェック、プルアップチェックボックスをEnableにする。
        /// また、inUseの値を更新する
        /// </summary>
        private void rdbUnused_CheckedChanged( object sender, System.EventArgs e )
        {
            if( rdbUnused.Checked && rdbUnused.Enabled ) {
                chkNch.Enabled = true;	// 外部プロパティから設定されるのでEnabledにしている
                chkPU.Enabled = true;	// 外部プロパティから設定されるのでEnabledにしている
                // rdbUnused is checked here, so this reduces to chkPU.Checked || chkChgIO.Checked;
                // for example, a pull-up left checked keeps an unused pin in use.
                _inuse = !rdbUnused.Checked || chkPU.Checked || chkChgIO.Checked;
                RefreshParentPortInuse();
            }
        }

        /// <summary>
        /// 入力ラジオボタンがチェックされると、プルアップチェックボックスのDisable/Enable状態を必要に応じて変更し、
        /// また、inUseの値を更新する
        /// </summary>
        private void rdbIn_CheckedChanged( object sender, System.EventArgs e )
        {
            // This runs on both checking and unchecking, so pull-up can be edited only while input
            // is chosen.
            chkPU.Enabled = rdbIn.Checked;
            if( rdbIn.Checked && rdbIn.Enabled ) {
                chkNch.Enabled = false;
                _inuse = true;
                RefreshParentPortInuse();
            }
        }
        
        /// <summary>
        /// 出力ラジオボタンがチェックされると、Nchおよび1出力チェックボックスのDisable/Enable状態を必要に応じて変更し、
        /// ポートが使用されている場合はinUseプロパティの値を変更し、
        /// ピンにエラーが設定されていたら未使用に戻す
        /// </summary>
        private void rdbOut_CheckedChanged( object sender, System.EventArgs e )
        {
            // Nch and output 1 can be edited only while output is chosen.
            chkNch.Enabled = rdbOut.Checked;
            chk1.Enabled = rdbOut.Checked;
            if( rdbOut.Checked && rdbOut.Enabled ) chkPU.Enabled = false;
            if( rdbOut.Checked && rdbOut.Enabled ) _inuse = true;
            // This is called even when output was just unchecked, so the parent indicator stays
            // current after the pin leaves output.
            RefreshParentPortInuse();
            // errPvdPin returns an empty string when there is no error; if an error is set, the
            // pin is moved back to unused, and that fires the unused handler.
            if( rdbOut.Checked && errPvdPin.GetError((Control)sender) != "" ) {
                rdbOut.Checked = false;
                rdbUnused.Checked = true;	//Changed() is called
            }			
        }

        /// <summary>
        /// プルアップチェックボックスがチェックされた時、inUseの値を変更する
        ///  チェックがONになったらinUseプロパティがTRUEに、
        ///  チェックがOFFになったら未使用にセットされたままならFAlSEにする。
        ///  他のパラメータが変更になっていたら変更はしない。
        /// </summary>
        private void chkPU_CheckedChanged( object sender, System.EventArgs e )
        {
            // The port counts as used if it is not set to unused, or if pull-up or IO change is
            // checked; with unused checked and both boxes clear, this is false.
            _inuse = !rdbUnused.Checked || chkPU.Checked || chkChgIO.Checked;
            RefreshParentPortInuse();
        }
        
        /// <summary>
        /// 親(Port78K0)のインスタンスのRefreshPortInuse()メソッドを起動して、
        /// ポートの使用状態のインジケータをリフレッシュする
        /// </summary>
        private void RefreshParentPortInuse()
        {
            Control ParentWnd = Parent;
            // This climbs the parent chain until it finds a Port78K0; if there is none, the loop
            // reaches null and no refresh happens.
            while( ParentWnd != null && !(ParentWnd is Port78K0) ) {
                ParentWnd = ParentWnd.Parent;
            }
            if( ParentWnd is Port78K0 ) (ParentWnd as Port78K0).RefreshPortInuse();
        }

        /// <summary>
        /// 入出力切替チェックボックスがチェックされた時、inUseの値を変更する
        ///  チェックがONになったらinUseプロパティがTRUEに、
        ///  チェックがOFFになったら未使用にセットされたままならFAlSEにする。
        ///  他のパラメータが変更になっていたら変更はしない。
        /// </summary>
        private void chkChgIO_CheckedChanged( object sender, System.EventArgs e )
        {
            // Uses the same formula as the pull-up handler, so either checkbox can keep an unused
            // pin marked in use.
            _inuse = !rdbUnused.Checked || chkPU.Checked || chkChgIO.Checked;
            RefreshParentPortInuse();
        }
    }
}
