/*
 * Reads prescriptions from two sources: the house tables tb_prescription and tb_prescriptiondetal,
 * and the hospital service over HTTP, which stubs/HospitalApi serves in tests. It also checks that
 * a doctor met on a prescription can be added as a user.
 */
using medicine.DataContext;
using medicine.Resources;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace medicine.Tests
{
    public class PrescriptionTests : DbTest
    {
        // The ApiHost of App.config: stubs/HospitalApi, started by .ci/run.
        const string ApiHost = "127.0.0.1:5115";

        [Fact]
        public void House_prescription_is_read_with_its_lines()
        {
            Sql("INSERT INTO tb_prescription(prescriptionid, patientcode, patientname, doctorid, doctorname) VALUES (7, 42, 'Nguyễn Văn An', 501, 'BS Bình')");
            // The line of prescription 8 checks that selectPreDetal keeps only the lines of the id
            // asked for.
            Sql("INSERT INTO tb_prescriptiondetal(prescriptionid, pd_itemcode, pd_itemname, pd_itemquatity) VALUES (7, 'PARA500', 'Paracetamol', 10), (7, 'AMOX500', 'Amoxicillin', 15), (8, 'VITC', 'Vitamin C', 1)");

            tb_prescription header = tb_prescription.selectPre(7).Single();
            Assert.Equal(42, header.patientcode);
            Assert.Equal(501, header.doctorid);
            Assert.Equal(new[] { "PARA500", "AMOX500" }, tb_prescriptiondetal.selectPreDetal(7).Select(x => x.pd_itemcode));
            Assert.Empty(tb_prescription.selectPre(9));
        }

        [Fact]
        public void Hospital_prescription_is_read_from_the_service()
        {
            // Api115.Gethtml returns the response text, which is parsed here into donEHC lines;
            // this needs the stub listening at ApiHost.
            var lines = JsonSerializer.Deserialize<List<donEHC>>(Api115.Gethtml($"http://{ApiHost}/duoc/v2/thuoc?id=1001"));
            Assert.Equal(new[] { "PARA500", "AMOX500" }, lines.Select(x => x.servicecode));
            Assert.Equal("BN001", lines[0].patientcode);
            Assert.Equal(501, lines[0].userid_bacsi);
            Assert.Equal(10, lines[0].thuoc_soluong);

            // An unknown id gets the stub's empty JSON array, not an error.
            Assert.Empty(JsonSerializer.Deserialize<List<donEHC>>(Api115.Gethtml($"http://{ApiHost}/duoc/v2/thuoc?id=9")));
        }

        [Fact]
        public void Unknown_doctor_of_a_prescription_is_added_to_the_doctors()
        {
            // A non-doctor user is inserted first, so getDocters must leave it out.
            Sql("INSERT INTO tb_user(usercode, username, userisdocter) VALUES ('thungan', 'Thu ngân', false)");
            tb_user added = tb_user.insertDocter(new tb_user { user2id = 501, usercode = "BS501", username = "Trần Thị Bình", usergroupid = 12, usergroup = "Khoa Nội", userisdocter = true, usertypeid = 4 });

            Assert.Equal(new[] { added.userid }, tb_user.getDocters().Select(x => x.userid));
            Assert.True(added.filter("bình"));
            Assert.True(added.enter("bs501"));
        }
    }
}
