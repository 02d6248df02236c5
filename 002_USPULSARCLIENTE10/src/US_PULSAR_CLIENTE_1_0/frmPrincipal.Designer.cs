namespace US_PULSAR_CLIENTE_1_0
{
    partial class frmPrincipal
    {
        private void InitializeComponent()
        {
            this.lblEstado = new System.Windows.Forms.Label();
            this.lstMensajes = new System.Windows.Forms.ListBox();
            this.lstComandos = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // lblEstado
            // 
            this.lblEstado.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.lblEstado.Location = new System.Drawing.Point(12, 9);
            this.lblEstado.Size = new System.Drawing.Size(460, 30);
            this.lblEstado.Text = "Desconectado";
            // 
            // lstMensajes
            // 
            this.lstMensajes.Location = new System.Drawing.Point(12, 45);
            this.lstMensajes.Size = new System.Drawing.Size(225, 290);
            // 
            // lstComandos
            // 
            this.lstComandos.Location = new System.Drawing.Point(247, 45);
            this.lstComandos.Size = new System.Drawing.Size(225, 290);
            // 
            // frmPrincipal
            // 
            this.ClientSize = new System.Drawing.Size(484, 347);
            this.Controls.Add(this.lblEstado);
            this.Controls.Add(this.lstMensajes);
            this.Controls.Add(this.lstComandos);
            this.Text = "Pulsar";
            this.Load += new System.EventHandler(this.frmPrincipal_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblEstado;
        private System.Windows.Forms.ListBox lstMensajes;
        private System.Windows.Forms.ListBox lstComandos;
    }
}
